// The core's user interface commands that the plug-in's publish, Thiessen polygon and tank curve commands
// hand the application manager by number (Syrofen.Support.User.SyrofenUserInterfaceCommandDefinitions), with
// only the names they use. Each name is pointed at the core's command (146's CommandType) that does the
// same, as ParentCommandBase.ExecuteCommand(int) reads the number. It sits here, not in 059 (which holds
// Syrofen.Support.User), because its numbers are 146's.
using Syrofen.Framework.Application;

namespace Syrofen.Support.User
{
	public enum SyrofenUserInterfaceCommandDefinitions
	{
		/// <summary>Publishes the model as an i-model.</summary>
		PublishIdahoIModelForm = (int)CommandType.PublishIModel,
		/// <summary>Publishes the map as an i-model (the mobile map's).</summary>
		PublishMapIdahoIModelForm = (int)CommandType.PublishMapMobileIModel,
		/// <summary>The Thiessen polygons of the model's nodes, handed the load builder's data tools.</summary>
		ShowThiessenPolyForm = (int)CommandType.ThiessenPolygon,
		/// <summary>A hydropneumatic tank's pressure against its liquid volume, handed the tank's id.</summary>
		ShowPressureVsLiquidVolumeCurveForm = (int)CommandType.PressureHeadVolumeCurve,
	}
}
