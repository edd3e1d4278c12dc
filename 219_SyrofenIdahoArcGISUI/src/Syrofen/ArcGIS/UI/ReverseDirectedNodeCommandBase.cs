// The base of the plug-in's reverse directed node command (namespace Syrofen.ArcGIS.UI), with only
// the members its callers use. The edit tool's shortcut menu offers it on the one directed node
// (pump, valve) selected in the host's map; the core's domain manager turns the node round between
// its links, as the drawing's reverse does.
using Syrofen.Support.Support;

namespace Syrofen.ArcGIS.UI
{
	public abstract class ReverseDirectedNodeCommandBase : ParentCommandBase
	{
		protected ReverseDirectedNodeCommandBase()
		{
			SetCaptionKey("reverse");
			RequiresProject = true;
		}

		public override void OnClick()
		{
			ElementIdentifier node = FeatureUtil.SelectedElement();
			if (node == null)
				return;
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			manager.DomainManager.ReverseDirectedNode(node, FeatureUtil.CurrentProject(manager));
		}
	}
}
