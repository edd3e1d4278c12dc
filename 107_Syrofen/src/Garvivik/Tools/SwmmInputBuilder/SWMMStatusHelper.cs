/*
 * Manages the progress UI used while SWMM input is built. The progress indicator and the status
 * manager are created together in CreateStatusForm. When the test unit is running, a non-visual
 * NullProgressIndicator is used; otherwise a cancellable ProgressIndicatorForm tied to the owner
 * window is shown. Window operations such as show, hide, refresh and close act only when the
 * indicator is a Form, so they do nothing in tests. Task calls (AddTask, IncrementTaskStep,
 * ClearTasks, IsCancelled) dereference the indicator without a null check, so CreateStatusForm or
 * ShowStatus has to run first, and they must not be called after CloseStatus.
 */
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	using System.Windows.Forms;

	using Syrofen.Support.Support;
	using Syrofen.Framework.Windows.Forms.Forms;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.Support.User;

	public class SWMMStatusHelper
	{
		#region Constructors

        private IProgressIndicator progressindicator;
        private StatusManager statusmanager;

		/// <summary>
		/// The owner window is kept so it can be passed to the form, to FormLibrary.Show, and to
		/// the re-enable step in CompleteStatus.
		/// </summary>
		public SWMMStatusHelper(object ownerWindow = null)
		{
			OwnerWindow = ownerWindow;
		}

		#endregion
		#region Public Methods


		/// <summary>
		/// Replaces any existing indicator and status manager. Only the form version can be
		/// cancelled.
		/// </summary>
		public void CreateStatusForm()
        {
            if (TestUnitPermission.IsTestUnitRunning())
            {
                progressindicator = new NullProgressIndicator();
            }
            else
            {
                progressindicator = new ProgressIndicatorForm(false, OwnerWindow);
                progressindicator.CanCancel = true;
            }

            statusmanager = new StatusManager(FileName, string.Empty, progressindicator);

		}

        public void ClearTasks()
        {
            ProgressIndicator.Tasks.Clear();
        }

        

        /// <summary>
        /// Clears the reference even for the non-form indicator. After this, ShowStatus creates a
        /// fresh indicator, while EndTask and CompleteStatus do nothing.
        /// </summary>
        public void CloseStatus()
        {
            if (progressindicator is Form)
            {
                ProgressIndicatorForm.Close();
            }
            progressindicator = null;
        }

        public IProgressIndicator GetProgressIndicator()
        {
            return ProgressIndicator;
        }

        /// <summary>
        /// Creates the indicator lazily, so it is safe to call repeatedly. The form is only shown
        /// again if it is hidden.
        /// </summary>
        public void ShowStatus()
        {
            if (progressindicator == null) { CreateStatusForm(); }

            if (progressindicator is Form && !ProgressIndicatorForm.Visible)
            {
                FormLibrary.Show(ProgressIndicatorForm, OwnerWindow);
            }
        }

        public void RefreshStatus()
        {
            if (progressindicator is Form)
            {
                ProgressIndicatorForm.Refresh();
            }
        }

        public void HideStatus()
        {
            if (progressindicator is Form)
            {
                ProgressIndicatorForm.Hide();
            }
        }

        public Form FormOwner()
        {
            if (progressindicator is Form)
            {
                return ProgressIndicatorForm.Owner;
            }
            return null;
        }

        private IProgressIndicator ProgressIndicator
        {
            get
            {
                return progressindicator;
            }
        }

        private Form ProgressIndicatorForm
        {
            get
            {
                return progressindicator as Form;
            }
        }

        private StatusManager StatusManager
        {
            get
            {
                return statusmanager;
            }
        }

        public void AddTask(string stask)
        {
            AddTask(stask, 1);
        }

        /// <summary>
        /// Adds the translated task text, moves the indicator on to the new task and starts it with
        /// the given step count. The order of these calls matters. The form is then refreshed so
        /// the new task shows up straight away.
        /// </summary>
        public void AddTask(string stask, int steps)
        {
        	
        	ProgressIndicator.AddTask(TextManager.Current[stask]);
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(steps);

        	if (progressindicator is Form)
            {
                ProgressIndicatorForm.Refresh();
            }
        }

        /// <summary>
        /// Steps are only counted for tasks with more than one step. A task added through
        /// AddTask(stask), which has one step, never advances here.
        /// </summary>
        public void IncrementTaskStep()
        {
            if ((ProgressIndicator.Tasks.Count > 0) && (ProgressIndicator.Task.Steps > 1))
                ProgressIndicator.IncrementStep();
        }

        /// <summary>
        /// Does nothing when there is no indicator or no task, and swallows any exception that
        /// EndTask throws, so callers can invoke it without checking.
        /// </summary>
        public void EndTask()
        {
            try
            {
                if (progressindicator != null && ProgressIndicator.Tasks.Count > 0)
                {
                    ProgressIndicator.EndTask();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Re-enables the owner window before marking the indicator done.
        /// </summary>
        public void CompleteStatus()
        {
            if (progressindicator == null) { return; }
            if (OwnerWindow != null)
                FormLibrary.EnableOwnerWindow(OwnerWindow);
            ProgressIndicator.Done();
        }

        /// <summary>
        /// Reads the abort flag straight from the indicator, so it throws if there is no indicator
        /// yet.
        /// </summary>
        public bool IsCancelled
        {
            get
            {
                return progressindicator.IsAborted;
            }
        }

        private void IncrementTask()
        {
            if (progressindicator != null)
                ProgressIndicator.IncrementTask();
        }

		#endregion


		#region Private Properties

        private object OwnerWindow { get; set; }
		private string FileName {get;set;}

		#endregion
	}
}
