/*
 * Transient variant of the time step form model that overrides only the two factory methods,
 * supplying transient list view model and manager types and handing the application state query
 * object to the list view model.
 */
using Syrofen.Support.Support;
using Syrofen.Reporting.Presentation.Forms.EditorModel;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Reporting.Presentation.Forms.Application
{
    public class TransientTimeStepElementManagerFormModel : TimeStepElementManagerFormModel
    {
        public TransientTimeStepElementManagerFormModel(IApplicationModel applicationModel, int scenarioID, string timeSteps, IQueryReportApplicationState queryApplicationState)
            : base(applicationModel, scenarioID, timeSteps, queryApplicationState)
        {
        }

        /// <summary>
        /// Called from the base constructor through LoadTimeSteps; QueryApplicationState is already
        /// set because the base constructor assigns it first.
        /// </summary>
        protected override TimeStepElementListViewModel NewTimeStepElementListViewModel()
        {
            return new TransientTimeStepElementListViewModel(TimeStepManager, CurrentNumericPresentationManager, ScenarioID, QueryApplicationState);
        }

        protected override ScenarioAnimationTimeStepElementManager NewScenarioAnimationTimeStepElementManager()
        {
            return new TransientScenarioAnimationTimeStepElementManager();
        }
    }
}
