namespace Syrofen.Framework.Application
{
	/// <summary>
	/// The operation that holds the application lock; None means no lock is held.
	/// </summary>
	public enum ApplicationLockType
	{
		None,
        ScenarioAnimation,
		DrawingSelection,
		FileOperations,
		ComputeModel,
        Skeletonize,
        // Other names the mapping part (173) uses.
        ModelingInternalLock = ComputeModel, Saving = FileOperations,
        // Another name the custom report editor (223) uses: a single element is picked in the drawing.
        SelectSingle = DrawingSelection,
        // The profile-drawing window (115): the main window is locked while modeless windows stay usable.
        DeactivateMainWindow = 6,
		CannotInteractWithUI = 11,
		LockDown = 7,
		LockImport = 8,
		Minor = 9,
		Partial = 10,
	}
}
