/*
 * TIN elevation data exposing the ArcGIS TIN and its surface.
 */
using ESRI.ArcGIS.Geodatabase;

namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface ITinDemData : IDemDataWithSupportedSpatialReference, IDemData
	{
		ITin Tin{ get; }
		ISurface Surface { get; }
	}
}
