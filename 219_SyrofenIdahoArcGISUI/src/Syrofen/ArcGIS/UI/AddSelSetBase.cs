// The base of the plug-in's add to selection set command (namespace Syrofen.ArcGIS.UI), with only
// the members its callers use. The edit tool's shortcut menu offers it: the elements selected in the
// host's map join the selection set chosen in the core's dialog, as the drawing's shortcut menu adds
// them (ISelectionSetInteraction of the core's domain manager).
using Syrofen.Framework.Application;

namespace Syrofen.ArcGIS.UI
{
	public abstract class AddSelSetBase : ParentCommandBase
	{
		protected AddSelSetBase()
		{
			SetCaptionKey("addToSelectionSetMenuItem");
			RequiresProject = true;
		}

		public override void OnClick()
		{
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			((ISelectionSetInteraction)manager.DomainManager).AddToDomainSelectionSet(FeatureUtil.SelectedElementIds(), FeatureUtil.CurrentProject(manager));
		}
	}
}
