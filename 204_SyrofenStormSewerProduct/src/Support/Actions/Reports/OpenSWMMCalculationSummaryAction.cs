/*
 * Shows the SWMM calculation executive summary for one scenario in a modal dialog. The scenario ID
 * given to the constructor is passed to SWMMResultDataConnection.ReportFileName to locate the
 * report file. That file name goes to the form model behind the dialog.
 */
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Framework.Windows.Forms.Library;
using System.Windows.Forms;
using Syrofen.CivilStorm.Calculations.SWMM5.Domain;
using Syrofen.StormSewerProduct.Forms.Results.Scenarios;
using Syrofen.StormSewerProduct.Application.Results.Scenarios;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Support.Actions.Reports
{
    public class OpenSWMMCalculationSummaryAction : ActionBase<bool, IQueryApplicationState>
    {
        public OpenSWMMCalculationSummaryAction(IQueryApplicationState queryApplicationState, int scenarioID)
            : base("OpenSWMMCalculationSummaryAction", queryApplicationState)
        {
            ActiveScenarioID = scenarioID;
        }

        /// <summary>
        /// Scenario whose SWMM report file is shown; it is set once by the constructor.
        /// </summary>
        int ActiveScenarioID { get; set; }

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel modelingApplication = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            IDomainDataSet dataSet = project.DomainDataSet;
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(ActiveScenarioID);
            string filename = SWMMResultDataConnection.ReportFileName(dataSet, ActiveScenarioID);
            SwmmCalculationExecutiveSummaryFormModel formModel = new SwmmCalculationExecutiveSummaryFormModel(modelingApplication, filename);
            SwmmCalcExecutiveSummaryForm frmSwmmCalculationExecutiveSummaryForm
                = new SwmmCalcExecutiveSummaryForm(formModel);

            // The third argument is passed through as true; the action returns true only for
            // DialogResult.OK, and Cancel or any other result gives false.
            return FormLibrary.ShowDialog(frmSwmmCalculationExecutiveSummaryForm,
                                         modelingApplication.UserInterface.OwnerWindow,true) == DialogResult.OK;
        }
    }
}
