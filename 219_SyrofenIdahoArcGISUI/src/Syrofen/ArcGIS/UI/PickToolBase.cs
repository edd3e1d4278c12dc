// Written for the build: the base of the plug-in's select tools (namespace Syrofen.ArcGIS.UI, which no
// part declares), with only the members its building callers use. While the GIS core runs a pick, the
// select tool's shortcut menu offers Cancel (a single pick) or Done (a multiple pick); the menu's commands
// (CancelSelectionCommand, DoneSelectionCommand) set the flag, which the tool reads once the menu closes.
// The select tools themselves (SelectToolCommand, RetangularBoundSelectionToolCommand) stay out: they
// reach the pick through the GIS core's feature manager (ArcGISFeatureManager, its CurrentPicker), which
// is declared nowhere.
namespace Syrofen.ArcGIS.UI
{
	public abstract class PickToolBase : ParentCommandBase
	{
		/// <summary>Set by the pick menu's Cancel command: the running pick is to be cancelled.</summary>
		public static bool Cancel { get; set; }

		/// <summary>Set by the pick menu's Done command: the running multiple pick is complete.</summary>
		public static bool Done { get; set; }
	}
}
