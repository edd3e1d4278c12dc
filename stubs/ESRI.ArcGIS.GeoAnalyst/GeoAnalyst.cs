// Stand-in for ESRI ArcObjects' GeoAnalyst (outside GIS host library, not rebuilt): the raster import
// that 211's ArcGIS terrain sources name to turn a USGS DEM into a raster. The conversion is the GIS
// host's spatial analysis engine, which no program here has, so it is refused.
using System;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.GeoAnalyst
{
	public interface IRasterImportOp
	{
		IRasterDataset ImportFromUSGSDEM(string demFileName, IWorkspace outWorkspace, string outName, string format);
	}

	public class RasterConversionOpClass : IRasterImportOp
	{
		public IRasterDataset ImportFromUSGSDEM(string demFileName, IWorkspace outWorkspace, string outName, string format)
		{
			throw new NotSupportedException("USGS DEMs are converted to rasters inside the GIS host only.");
		}
	}
}
