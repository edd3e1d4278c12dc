// Stand-in for ESRI ArcObjects' ArcMapUI (outside GIS host library, not rebuilt): the spatial join that
// 211's ArcGIS contour source names. The join keeps its tables and settings; joining them is the GIS
// host's overlay engine, which no program here has, so it is refused.
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.ArcMapUI
{
	public interface ISpatialJoin
	{
		ITable SourceTable { get; set; }
		ITable JoinTable { get; set; }
		void set_ShowProcess(bool show, int hWnd);
		IFeatureClass JoinNearest(IName outputName, double maxMapDistance);
	}

	public class SpatialJoinClass : ISpatialJoin
	{
		public ITable SourceTable { get; set; }
		public ITable JoinTable { get; set; }

		public void set_ShowProcess(bool show, int hWnd)
		{
		}

		public IFeatureClass JoinNearest(IName outputName, double maxMapDistance)
		{
			throw new NotSupportedException("Spatial joins run inside the GIS host only.");
		}
	}
}
