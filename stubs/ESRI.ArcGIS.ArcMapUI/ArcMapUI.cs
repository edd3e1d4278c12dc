// Stand-in for ESRI ArcObjects' ArcMapUI (outside GIS host library, not rebuilt): ArcMap's application
// (its map display) and document (its focus map), with only the members 219 calls.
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
		IActiveView ActiveView { get; }
	}
}
