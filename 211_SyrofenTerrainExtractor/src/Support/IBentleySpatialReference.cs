/*
 * Bentley spatial reference as name code, display label and DTM filter level.
 */
namespace Syrofen.TerrainExtractor.Support
{
	public interface IBentleySpatialReference
	{
    string SpatialReferenceNameCode { get; }

    string Label { get; }

    int DTMFilterLevel { get; }
	}
}
