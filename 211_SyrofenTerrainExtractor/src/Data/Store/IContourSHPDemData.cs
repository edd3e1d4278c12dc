
/*
 * Contour shapefile data: untyped workspace, dataset and extent, a per-element value lookup, and a
 * GIS client.
 */
namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface IContourSHPDemData : IDemDataWithSupportedSpatialReference, IDemData, IDemElevationFieldName
	{
		object ShapefileWorkspace { get; }
		object ShapefileDataset { get; }
		object Extent { get; }
		float GetValue(double x, double y, int elementID, out bool isValidPoint);
		ITRexGISClient TRexClient { set; }
	}
}
