/*
 * Raster elevation data exposing ArcGIS workspace, dataset, pixel block, extent, size, origin and
 * pixel type, plus X and Y ratios and conversion of raw pixel values to float.
 */
using System;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface IRasterDemData : IDemDataWithSupportedSpatialReference, IDemData
	{
		IRasterWorkspace RasterWorkspace { get; }
		IRasterDataset RasterDataset { get; }
		Int64 BandCount { get; }
		PixelBlock PixelBlock { get; }
		IEnvelope Extent { get; set;  }
		Int64 Width { get; }
		Int64 Height { get; }
		rstPixelType PixelType { get; }
		IPnt Origin { get; }

		double XRatio { get; }
		double YRatio { get; }
		float ConvertPixelTypeToFloat(object val);
	}
}
