/*
 * Selects whether a spatial reference applies to the model or the DEM.
 */
namespace Syrofen.TerrainExtractor.Data.Store
{
	public enum SpatialReferenceFor
	{
		Model,
		DEM
	}
}
