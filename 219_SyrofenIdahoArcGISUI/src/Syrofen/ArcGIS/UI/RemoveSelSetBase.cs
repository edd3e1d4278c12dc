// The base of the plug-in's remove from selection set command (namespace Syrofen.ArcGIS.UI), with
// only the members its callers use. The edit tool's shortcut menu offers it: the elements selected
// in the host's map leave the selection set chosen in the core's dialog, as the drawing's shortcut
// menu removes them (ISelectionSetInteraction of the core's domain manager).
using Syrofen.Framework.Application;

namespace Syrofen.ArcGIS.UI
{
	public abstract class RemoveSelSetBase : ParentCommandBase
	{
		protected RemoveSelSetBase()
		{
			SetCaptionKey("removeFromSelectionSetMenuItem");
			RequiresProject = true;
		}

		public override void OnClick()
		{
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			((ISelectionSetInteraction)manager.DomainManager).RemoveFromDomainSelectionSet(FeatureUtil.SelectedElementIds(), FeatureUtil.CurrentProject(manager));
		}
	}
}
