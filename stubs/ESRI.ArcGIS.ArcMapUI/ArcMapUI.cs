// Stand-in for ESRI ArcObjects' ArcMapUI (outside GIS host library, not rebuilt): ArcMap's application
// (its map display) and document (its focus map and the view it shows), with only the members 219 calls.
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.ArcMapUI
{
	public interface IMxApplication : IApplication
	{
		IAppDisplay Display { get; }
	}

	public interface IMxDocument : IDocument
	{
		IMap FocusMap { get; }
		/// <summary>The view the document shows (the map, or the page layout).</summary>
		IActiveView ActivatedView { get; }
	}
}
