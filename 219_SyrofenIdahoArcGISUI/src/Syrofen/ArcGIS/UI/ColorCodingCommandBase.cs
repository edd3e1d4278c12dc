// The base of the plug-in's layer symbology command (namespace Syrofen.ArcGIS.UI), with only the members
// its callers use. It shows the core's element symbology panel, where the colour coding of the element
// layers is set, as the core's docking requests show its other panels.
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.ArcGIS.UI
{
	public abstract class ColorCodingCommandBase : ParentCommandBase
	{
		protected ColorCodingCommandBase()
		{
			SetCaptionKey("ToolsLayerSymbology");
			RequiresProject = true;
		}

		public override void OnClick()
		{
			ApplicationManagerBase.GetInstance().ApplicationModel.GetActionFactory<ActionFactory>()
				.GetShowDockingManagerAction(FeatureTrackingGUIDs.ToolsLayerSymbology, DockingManagerType.ElementSymbology).Execute();
		}
	}
}
