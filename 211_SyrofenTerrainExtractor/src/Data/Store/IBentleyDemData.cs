/*
 * Browsable DEM data with a settable Bentley spatial reference and its label.
 */
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface IBentleyDemData : IDemFileBrowse
	{
		IBentleySpatialReference BentleySpatialReference { get; set;}
		string SpatialReferenceLabel { get; }
	}
}
