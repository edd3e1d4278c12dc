namespace Syrofen.Support.User
{
	/// <summary>
	/// Holds information about processes which have started but not completed.
	/// </summary>
	public class GenericProcessInProgressEx : GenericProcessInProgress,
		IProcessInProgressEx
	{
		#region Constructors

        /// <summary>
		/// Initializes a new instance of the <see cref="GenericProcessInProgressEx"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="label">The label.</param>
        /// <param name="allowCancel">if set to <c>true</c> [allow cancel].</param>
        public GenericProcessInProgressEx(string name, string label, bool allowCancel)
            : base(name, label, allowCancel)
		{
            // Subscribing here means every instance marks itself aborted when ProcessFailed is
            // raised, without callers wiring up the handler themselves.
            ProcessFailed += new ExceptionEventHandler(GenericProcessinProgressEx_ProcessFailed);
		}
		#endregion // Constructors

        #region Public Methods
        /// <summary>
        /// Updates the process.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="progress">The progress.</param>
        public void UpdateProcess(string description, int progress)
        {
            // The value and description are both set before the single Refresh call, so one
            // refresh shows the new pair together.
            ProgressValue = progress;
            ProgressDescription = description;
            Refresh();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is aborted.
        /// </summary>
        /// <value><c>true</c> if this instance is aborted; otherwise, <c>false</c>.</value>
        public bool IsAborted { get; private set; }
        #endregion // Public Methods

		#region Private Methods
        /// <summary>
        /// Handles the ProcessFailed event of the GenericProcessinProgressEx control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ExceptionEventArgs"/> instance containing the event data.</param>
        private void GenericProcessinProgressEx_ProcessFailed(object sender, ExceptionEventArgs e)
        {
            // Once set this flag is never cleared here, so an instance that failed stays aborted
            // for the rest of its life.
            IsAborted = true;
        }
		#endregion // Private Methods
	}
}
