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
        // The profile-drawing window (115): the main window is locked while modeless windows stay usable.
        DeactivateMainWindow = 6,
		CannotInteractWithUI = 11,
		LockDown = 7,
		LockImport = 8,
		Minor = 9,
		Partial = 10,
        // Locks that 217's SCADA simulator handles: a drawing transaction hides it, a data change or a modal
        // dialog disables it.
        DrawingTransaction = 21710,
        DataModification = 21711,
        ModalDialog = 21712,
        // The read-only lock 204's notification panels let pass without locking themselves.
        ReadOnly = 20450,
	}
}
