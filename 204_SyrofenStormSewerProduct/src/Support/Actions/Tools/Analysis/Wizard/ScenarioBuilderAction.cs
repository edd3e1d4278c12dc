/*
 * Turns a completed ScenarioWizard into scenarios in the current project and reports the outcome.
 * The constructor stores the wizard. ExecuteImpl builds the scenarios, shows the returned status
 * log modally, then tells the project manager the project changed and marks the project dirty.
 */
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis.Wizard
{
    public class ScenarioBuilderAction : ActionBase<bool, IQueryApplicationState>
    {
        public ScenarioBuilderAction(IQueryApplicationState queryApplicationState, ScenarioWizard scenarioWizard)
            : base("ScenarioBuilderAction", queryApplicationState)
        {
            ScenarioWizard = scenarioWizard;
        }

        /// <summary>
        /// The implementation of the action.
        /// </summary>
        /// <param name="queryApplicationState"></param>
        /// <returns></returns>
        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {

            IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
            // Clears the tracking mark, since the calling RunScenarioWizardAction has already
            // recorded one.
            applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();

            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            // Build scenarios.
            ScenarioBuilder scenarioBuilder = new ScenarioBuilder(project.DomainDataSet, ScenarioWizard, (HmiProductBeta)applicationModel.Description.HmiProduct, project.NumericPresentationManager);
            // The build finishes before the status form opens, so the dialog only displays the
            // finished log.
            StatusManager status = scenarioBuilder.BuildScenarios(applicationModel.UserInterface.OwnerWindow);

            // Show status log.
            StatusManagerForm statusManagerForm = new StatusManagerForm(status, new HtmlHelp(applicationModel.Description.HelpFile), "81720");
            FormLibrary.ShowDialog(statusManagerForm, applicationModel.UserInterface.OwnerWindow, true);

            // Normal code to refresh tree must go here because Alternatives added/modified.
            ((ProjectManagerBase)applicationModel.ProjectManager).NotifyCurrentProjectChanged();
            ((ProjectBase)project).MakeDirty();

            // Returns true whatever the status log contains.
            return true;
        }

        private ScenarioWizard ScenarioWizard
        {
            get;set;
        }
    }
}
