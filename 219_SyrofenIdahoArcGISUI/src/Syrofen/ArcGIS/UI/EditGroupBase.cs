// The base of the plug-in's edit group command (namespace Syrofen.ArcGIS.UI), with only the members its
// callers use. The edit tool's shortcut menu offers it: the core edits the selected elements as a group
// (146's EditGroupSelection), as the drawing's shortcut menu has it do.
using Syrofen.Framework.Application;

namespace Syrofen.ArcGIS.UI
{
	public abstract class EditGroupBase : ParentCommandBase
	{
		protected EditGroupBase()
		{
			RequiresProject = true;
		}

		public override void OnClick()
		{
			ExecuteCommand(CommandType.EditGroupSelection);
		}
	}
}
