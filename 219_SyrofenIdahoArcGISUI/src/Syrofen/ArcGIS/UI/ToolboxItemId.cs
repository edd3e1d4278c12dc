// The core's toolbox items that the engineering libraries command opens by id (namespace
// Syrofen.ArcGIS.UI), with only the name it uses, pointed at the core's command (146's CommandType)
// that opens the same: ParentCommandBase.ExecuteCommand(int) reads the number as a CommandType.
using Syrofen.Framework.Application;

namespace Syrofen.ArcGIS.UI
{
	public enum ToolboxItemId
	{
		EngineeringLibrary = CommandType.EngineeringLibrary,
	}
}
