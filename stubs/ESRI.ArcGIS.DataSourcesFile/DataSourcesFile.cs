// Stand-in for ESRI ArcObjects' DataSourcesFile (outside GIS host library, not rebuilt): the shapefile
// and TIN workspace factories that 211's ArcGIS terrain sources name. Shapefile folders and TINs are
// opened by the GIS host's drivers, which no program here has, so opening one is refused.
using System;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesFile
{
	public class ShapefileWorkspaceFactoryClass : IWorkspaceFactory
	{
		public IWorkspace OpenFromFile(string fileName, int hWnd)
		{
			throw new NotSupportedException("Shapefile workspaces are opened inside the GIS host only.");
		}
	}

	public class TinWorkspaceFactoryClass : IWorkspaceFactory
	{
		public IWorkspace OpenFromFile(string fileName, int hWnd)
		{
			throw new NotSupportedException("TIN workspaces are opened inside the GIS host only.");
		}
	}
}
