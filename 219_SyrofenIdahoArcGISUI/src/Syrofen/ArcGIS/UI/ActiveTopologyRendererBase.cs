// The base of the plug-in's project renderer (namespace Syrofen.ArcGIS.UI), with only the members its
// callers use. The view menu's project rendering command puts one on each of the project's layers over the
// renderer the layer had, and takes it off again; whether it is installed, marks inactive elements and
// shows flow arrows is shared by all (the view menu's check marks). The host draws the layers through it
// (its drawing calls are not stood in here).
using ESRI.ArcGIS.Carto;

namespace Syrofen.ArcGIS.UI
{
	public abstract class ActiveTopologyRendererBase : IFeatureRenderer
	{
		/// <summary>The renderer the layer had, which draws what this one does not change.</summary>
		private readonly IFeatureRenderer m_originalRenderer;

		protected ActiveTopologyRendererBase()
		{
		}

		protected ActiveTopologyRendererBase(IFeatureRenderer originalRenderer)
		{
			m_originalRenderer = originalRenderer;
		}

		/// <summary>Whether the renderer is on the project's layers.</summary>
		public static bool RendererInstalled { get; set; }

		/// <summary>Whether inactive elements are drawn marked.</summary>
		public static bool MarkInactive { get; set; }

		/// <summary>Whether links are drawn with arrows in their flow direction.</summary>
		public static bool ShowFlowArrows { get; set; }

		/// <summary>The class id by which the host saves and restores the renderer with the map.</summary>
		public abstract ESRI.ArcGIS.esriSystem.UID ID { get; }
	}
}
