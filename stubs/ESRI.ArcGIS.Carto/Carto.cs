// Stand-in for ESRI ArcObjects' Carto (outside GIS host library, not rebuilt): the feature layer and
// feature selection that 075's IntersectLayers names. A layer keeps its feature class and name; a
// layer's selection is kept by the map inside the GIS host, so the stand-in's layers have none.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
	public interface IFeatureLayer
	{
		IFeatureClass FeatureClass { get; set; }
		string Name { get; set; }
	}

	public interface IFeatureSelection
	{
		ISelectionSet SelectionSet { get; }
	}

	public class FeatureLayerClass : IFeatureLayer
	{
		public IFeatureClass FeatureClass { get; set; }
		public string Name { get; set; }
	}
}

namespace ESRI.ArcGIS.Carto
{
	// The map whose spatial reference 219's tools check a click against, and whose selection count its commands read.
	public interface IMap
	{
		ESRI.ArcGIS.Geometry.ISpatialReference SpatialReference { get; }

		/// <summary>The number of features selected in the map.</summary>
		int SelectionCount { get; }

		/// <summary>The features selected in the map (an IEnumFeature over them).</summary>
		ISelection FeatureSelection { get; }
	}

	/// <summary>A selection in the map; the map's feature selection enumerates its features (IEnumFeature).</summary>
	public interface ISelection
	{
	}
}

namespace ESRI.ArcGIS.Carto
{
	// The view the host's document shows, which 219's import commands have redraw after an import.
	public interface IActiveView
	{
		void Refresh();
	}
}
