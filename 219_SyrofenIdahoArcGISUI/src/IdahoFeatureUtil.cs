// The water model's own layout helpers for the GIS host's tools, with only the members the tools
// call.
using ESRI.ArcGIS.Geometry;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	public static class IdahoFeatureUtil
	{
		/// <summary>
		/// Lays out a node of the element type at the map point attached to the pipe (it sits on the
		/// pipe without splitting it); answers the node's id.
		/// </summary>
		public static int LayoutIsolationValveAttach(int elementTypeId, IPoint point, ElementIdentifier pipe)
		{
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			return manager.DomainManager.CreateNodeAttach(elementTypeId, FeatureUtil.ToGeometryPoint(point), pipe, 0, null, FeatureUtil.CurrentProject(manager));
		}
	}
}
