/*
 * Adds an untyped spatial reference object to the DEM data contract.
 */
namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface IDemDataWithSupportedSpatialReference : IDemData
	{
		object SpatialReference { get;}
	}
}
