// The base of the plug-in's create selection set command (namespace Syrofen.ArcGIS.UI), with only
// the members its callers use. The edit tool's shortcut menu offers it: the elements selected in the
// host's map become a new selection set of the project, named in the core's dialog, as the drawing's
// shortcut menu makes one (ISelectionSetInteraction of the core's domain manager).
using Syrofen.Framework.Application;

namespace Syrofen.ArcGIS.UI
{
	public abstract class CreateSelSetBase : ParentCommandBase
	{
		protected CreateSelSetBase()
		{
			SetCaptionKey("createSelectionSetMenuItem");
			RequiresProject = true;
		}

		public override void OnClick()
		{
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			((ISelectionSetInteraction)manager.DomainManager).CreateDomainSelectionSet(FeatureUtil.SelectedElementIds(), FeatureUtil.CurrentProject(manager));
		}
	}
}
