// The base of the plug-in's create prototype command (namespace Syrofen.ArcGIS.UI), with only the members
// its callers use. The edit tool's shortcut menu offers it: the core makes a prototype of the one element
// selected in the host's map (146's CreatePrototypeFromElement), as the drawing's shortcut menu has it do.
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.ArcGIS.UI
{
	public abstract class CreatePrototypeCommandBase : ParentCommandBase
	{
		protected CreatePrototypeCommandBase()
		{
			SetCaptionKey("CreatePrototypeFromElement");
			RequiresProject = true;
		}

		public override void OnClick()
		{
			ElementIdentifier element = FeatureUtil.SelectedElement();
			if (element != null)
				ExecuteCommand(CommandType.CreatePrototypeFromElement, new CreatePrototypeEventArgs(element));
		}
	}
}
