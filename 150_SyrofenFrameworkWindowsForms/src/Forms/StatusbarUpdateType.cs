namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// The part of the main window's status bar that an update is for.
	/// </summary>
	public enum StatusbarUpdateType
	{
		Action,
		ActiveScenarioChanged,
		CalculationInvalidated,
		CalculationResults,
		CalculationResultsStatus,
		ChangeTracking,
		Clear,
		Coordinates,
		CursorCoordinates,
		CursorLocation,
		Defined,
		DirtyState,
		FileName,
		FileStatus,
		FormattingNeeded,
		GeneralStatus,
		IsDirty,
		ModelInformation,
		MousePositionBoth,
		MousePositionDim,
		Other,
		Progress,
		ProjectStatusText,
		ProjectWiseStatus,
		SaveStatus,
		Scenario,
		Selection,
		Status,
		Title,
		Zoom,
		ZoomLevel
	}
}
