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
	// The map whose spatial reference 219's tools check a click against, and whose selection count and selected
	// features its commands read.
	public interface IMap
	{
		ESRI.ArcGIS.Geometry.ISpatialReference SpatialReference { get; }

		/// <summary>The number of features selected in the map.</summary>
		int SelectionCount { get; }

		/// <summary>The features selected in the map (an IEnumFeature over them).</summary>
		ISelection FeatureSelection { get; }

		/// <summary>Selects the features of the map's layers that the shape touches (only the nearest one if justOne); a null environment is the host's own.</summary>
		void SelectByShape(ESRI.ArcGIS.Geometry.IGeometry shape, ISelectionEnvironment env, bool justOne);
	}

	public interface ISelection
	{
	}

	/// <summary>How a new selection combines with the one the map had.</summary>
	public enum esriSelectionResultEnum
	{
		esriSelectionResultNew = 0,
	}

	/// <summary>How a selection combines with the one the map had (the host keeps its own).</summary>
	public interface ISelectionEnvironment
	{
		esriSelectionResultEnum CombinationMethod { get; set; }
	}

	public class SelectionEnvironmentClass : ISelectionEnvironment
	{
		public esriSelectionResultEnum CombinationMethod { get; set; }
	}
}

namespace ESRI.ArcGIS.Carto
{
	/// <summary>The host draws a layer's features through its renderer (the host's own drawing calls are not stood in).</summary>
	public interface IFeatureRenderer
	{
	}

	/// <summary>A feature layer the host draws through a renderer that the plug-in may replace.</summary>
	public interface IGeoFeatureLayer : IFeatureLayer
	{
		IFeatureRenderer Renderer { get; set; }
	}

	// The view the document shows, which the host redraws: it draws the map's region into a device context (the host's renderer).
	public interface IActiveView
	{
		void Output(int hDC, int dpi, ref ESRI.ArcGIS.Display.tagRECT pixelBounds, ESRI.ArcGIS.Geometry.IEnvelope visibleBounds, ESRI.ArcGIS.esriSystem.ITrackCancel trackCancel);
		void Refresh();
		/// <summary>Redraws one phase of the view (where the envelope is null, all of it).</summary>
		void PartialRefresh(esriViewDrawPhase phase, object data, ESRI.ArcGIS.Geometry.IEnvelope envelope);
	}

	/// <summary>The phases the host draws a view in.</summary>
	public enum esriViewDrawPhase
	{
		esriViewGeoSelection = 4,
	}
}
