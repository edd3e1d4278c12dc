/*
 * Form model for picking one time step of a scenario's animation, with an initial selection taken
 * from a comma-delimited string. The constructor stores its inputs and calls LoadTimeSteps, which
 * creates the lazy list view model (and through it the time step manager) and moves its Position
 * to the first parsed time found in the list. GetSelectedTimes then reads the time at the current
 * Position. Subclasses swap in other list view models and managers through the two protected
 * factory methods.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Reporting.Presentation.Forms.EditorModel;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.Application
{
    public class TimeStepElementManagerFormModel : SyrofenFormModel
    {
        #region Private Member Variables

        private ScenarioAnimationTimeStepElementManager m_timeStepManager;
        private TimeStepElementListViewModel m_listViewModel;

        #endregion Private Member Variables

        /// <summary>
        /// Constructs an instance of the receiver with the specified application model.
        /// </summary>
        /// <param name="applicationModel">The application model.</param>
        /// <param name="scenarioID">The scenario the times are associated with.</param>
        /// <param name="timeSteps">Time steps of data, formated as comma delimited doubles.</param>
        /// <param name="queryApplicationState">An instance of an IQueryApplicationState provider that can be used to interrogate application state.</param>
        public TimeStepElementManagerFormModel(IApplicationModel applicationModel, int scenarioID, string timeSteps, IQueryReportApplicationState queryApplicationState)
            : base("TimeStepElementManagerFormModel", applicationModel)
        {
            // These assignments must come before LoadTimeSteps, which reads TimeSteps and triggers
            // factories that use ScenarioID and, in subclasses, QueryApplicationState.
            QueryApplicationState = queryApplicationState;
            ScenarioID = scenarioID;
            TimeSteps = timeSteps;

            // Running from the constructor means overridden factory methods run before a subclass
            // constructor body, so they may rely only on state set above.
            LoadTimeSteps();
        }

        #region IDisposable Implementation

        /// <summary>
        /// The list view model is released and cleared; a later read of TimeStepListViewModel would
        /// build a new one.
        /// </summary>
        public override void Dispose()
        {
            if (m_listViewModel != null)
            {
                m_listViewModel.Dispose();
                m_listViewModel = null;
            }

            base.Dispose();
        }

        #endregion IDisposable Implementation

        #region Public Methods

        /// <summary>
        /// Gets the time of the selected time step.
        /// </summary>
        /// <returns>Returns the value for the selected time step.</returns>
        public double GetSelectedTimes()
        {
            // Searches for the index equal to Position; if Position is outside 0..Count-1 (for
            // example -1), time stays NaN and 0 is returned. Example: times {0, 3600, 7200} and
            // Position 1 give 3600.
            double time = double.NaN;
            double[] times = TimeStepManager.GetTimes();

            for (int i = 0; i < TimeStepListViewModel.Count; i++)
            {
                if (TimeStepListViewModel.Position == i)
                {
                    time = times[i];
                    break;
                }
            }

            return double.IsNaN(time) == false ? time : 0;
        }

        #endregion Public Methods

        #region Public Properties

        public TimeStepElementListViewModel TimeStepListViewModel
        {
            get
            {
                // Refreshed with the current project right after creation, so its times are loaded
                // before LoadTimeSteps reads them.
                if (m_listViewModel == null)
                {
                    m_listViewModel = NewTimeStepElementListViewModel();
                    m_listViewModel.RefreshEditorModel(new ProjectEventArgs(DomainApplicationModel.ProjectManager.CurrentProject));
                }

                return m_listViewModel;
            }
        }

        protected virtual TimeStepElementListViewModel NewTimeStepElementListViewModel()
        {
            return new TimeStepElementListViewModel(TimeStepManager, CurrentNumericPresentationManager, ScenarioID);
        }

        protected int ScenarioID { get; set; }

        protected ScenarioAnimationTimeStepElementManager TimeStepManager
        {
            get
            {
                if (m_timeStepManager == null)
                    m_timeStepManager = NewScenarioAnimationTimeStepElementManager();

                return m_timeStepManager;
            }
        }

        protected virtual ScenarioAnimationTimeStepElementManager NewScenarioAnimationTimeStepElementManager()
        {
            return new ScenarioAnimationTimeStepElementManager();
        }

        protected IQueryReportApplicationState QueryApplicationState { get; private set; }

        #endregion Public Properties

        #region Private Methods

        private void LoadTimeSteps()
        {
            // A null or empty string leaves Position untouched.
            if (String.IsNullOrEmpty(TimeSteps) == false)
            {
                List<double> timeStepList = new List<double>(TimeStepListViewModel.GetTimes());
                // RemoveEmptyEntries drops blank pieces such as the middle of "10,,20";
                // unparseable pieces become NaN and are skipped.
                string[] timeStepsArray = TimeSteps.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < timeStepsArray.Length; i++)
                {
                    double time = StringLibrary.ParseDoubleAny(timeStepsArray[i], double.NaN);
                    if (double.IsNaN(time) == false)
                    {
                        // Exact equality match; the break means the earliest matching piece wins.
                        // Example: "abc,7200,3600" with times {0, 3600, 7200}: "abc" is skipped,
                        // 7200 is found at index 2, Position becomes 2 and 3600 is never checked.
                        int foundIndex = timeStepList.FindIndex(t => t == time);
                        if (foundIndex > -1)
                        {
                            TimeStepListViewModel.Position = foundIndex;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The as-cast yields null when the current project is not an IDomainProject, in which case
        /// DomainDataSet throws NullReferenceException.
        /// </summary>
        private IDomainProject DomainProject
        {
            get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return DomainProject.DomainDataSet; }
        }

        /// <summary>
        /// The time steps of data, formated as comma delimited doubles.
        /// </summary>
        private string TimeSteps { get; set; }

        #endregion Private Methods
    }
}
