namespace Syrofen.ModelBuilder.BatchImport
{
	using Syrofen.Framework.Support;

	/// <summary>
	/// Used to initialize the synchronization.
	/// </summary>
	internal class MockSyrofenArcGisHelper : ISyrofenArcGisHelper
    {
        #region ISyrofenArcGisHelper Members

		/// <summary>
		/// Gets a value indicating whether this instance is editting.
		/// </summary>
		public bool IsEditting
        {
            // Reports that editing is always active, so synchronization never waits for an edit
            // session. The undo hooks below do nothing.
            get { return true; }
        }

		/// <summary>
		/// Starts the undoable action.
		/// </summary>
		public void StartUndoableAction()
        {
        }

		/// <summary>
		/// Stops the undoable action.
		/// </summary>
		/// <param name="undoOperationText">This parameter has no effect in this implementation.</param>
        public void StopUndoableAction(string undoOperationText)
        {
        }

        #endregion
    }
}
