// Stand-in for ESRI ArcObjects' Carto (outside GIS host library, not rebuilt): the raster layer and its
// identify that 211's ArcGIS terrain sources name. A raster layer identifies the cell under a point: it
// answers one identify object named with the cell's value ("NoData" for a cell without one), or nothing
// for a point off the raster, as the GIS host's raster layer does.
using System.Globalization;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
	public interface IIdentify
	{
		IArray Identify(IGeometry geometry);
	}

	public interface IRasterIdentifyObj
	{
		string Name { get; }
	}

	public interface RasterLayer
	{
		void CreateFromRaster(IRaster raster);
	}

	public class RasterLayerClass : RasterLayer, IIdentify
	{
		private IRaster2 m_Raster;

		public void CreateFromRaster(IRaster raster)
		{
			m_Raster = (IRaster2)raster;
		}

		public IArray Identify(IGeometry geometry)
		{
			IPoint point = (IPoint)geometry;
			int column, row;
			m_Raster.MapToPixel(point.X, point.Y, out column, out row);
			IRasterProps props = (IRasterProps)m_Raster;
			if (column < 0 || row < 0 || column >= props.Width || row >= props.Height)
				return null;
			object value = m_Raster.GetPixelValue(0, column, row);
			IArray found = new ArrayClass();
			found.Add(new RasterIdentifyObj(value == null ? "NoData" : ((float)value).ToString("R", CultureInfo.InvariantCulture)));
			return found;
		}

		private class RasterIdentifyObj : IRasterIdentifyObj
		{
			public RasterIdentifyObj(string name)
			{
				Name = name;
			}

			public string Name { get; private set; }
		}
	}
}
