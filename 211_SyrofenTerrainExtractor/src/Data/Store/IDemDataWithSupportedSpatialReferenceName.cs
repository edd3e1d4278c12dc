/*
 * Adds a read-only spatial reference name to the DEM data contract.
 */
namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface IDemDataWithSupportedSpatialReferenceName : IDemData
	{
		string SpatialReferenceName { get; }
	}
}
