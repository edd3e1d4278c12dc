// The GIS core's own commands that the plug-in's commands hand to the application manager through
// ParentCommandBase.ExecuteArcGISCommand (namespace Syrofen.ArcGIS.UI), with only the names the commands
// use. The core reads the number.
namespace Syrofen.ArcGIS.UI
{
	public enum ArcGISCommandType
	{
		NewProject,
		OpenExistingProject,
		OpenProjectWise,
		SaveProjectWise,
		ProjectwiseLogin,
		SynchronizeDrawing,
		ModelBuilder,
		SelectAll,
		ClearSelection,
		/// <summary>Selects the elements of the type whose id is the data.</summary>
		SelectByElement,
		SelectElementByType,
		WaterGEMS,
		splitTool,
		searchReport,
	}
}
