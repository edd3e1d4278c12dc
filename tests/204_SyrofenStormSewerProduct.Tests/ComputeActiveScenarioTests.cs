using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Results.Scenarios;
using Syrofen.StormSewerProduct.Forms.Results.Scenarios;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // Issue 51's job: create a new model, lay out a small storm network, compute the active scenario and open the
    // calculation summary. The storm product started in Main's order (StormProductStartTests.StartInMainsOrder) with
    // 141's window creates a new storm project; the product's compute command (the factory's
    // GetComputeActiveScenarioAction, as a user runs it: not a batch run) runs the gravity engine (GVF), behind the
    // licence check under the product's test-unit permission; the calculation summary is then opened as the compute
    // opens it outside the tests (GetOpenActiveEngineCalculationSummaryAction), and its detailed summary's conduit table
    // gives the conduit's flow and hydraulic grades.
    [Collection("Application descriptions")]
    public class ComputeActiveScenarioTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-compute-" + Guid.NewGuid().ToString("N"));

        public ComputeActiveScenarioTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void TheProductsComputeRunsTheActiveScenarioAndItsSummaryGivesTheConduitsFlowAndHydraulicGrades()
        {
            IApplicationModel applicationModel;
            IApplicationDescription description;
            StormSewerProductParentFormUIModel uiModel = StormProductStartTests.StartInMainsOrder(out applicationModel, out description);
            GraphicalDrawingParentForm window = new GraphicalDrawingParentForm(uiModel);
            ((GraphicalApplicationModel)applicationModel).SetCOMUserInterface(window);
            IProjectManager manager = ((IProjectApplicationModel)applicationModel).ProjectManager;
            manager.CreateProject(Path.Combine(m_folder, "storm." + description.LeadFileExtension));
            IDomainProject project = (IDomainProject)manager.CurrentProject;
            try
            {
                IDomainDataSet dataSet = project.DomainDataSet;
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                int conduit = StormProductStartTests.LayOutSmallStormNetwork(dataSet);
                dataSet.SetActiveEngineForScenario(scenarioID, "GVFEngine");
                StormSewerProductActionFactory factory = ((IDomainApplicationModel)applicationModel).GetActionFactory<StormSewerProductActionFactory>();

                KeyValuePair<bool, bool> computed;
                TestUnitPermission.Assert();
                try
                {
                    computed = factory.GetComputeActiveScenarioAction().Execute();
                }
                finally
                {
                    TestUnitPermission.RevertAssert();
                }
                // Completed, not cancelled.
                Assert.Equal(new KeyValuePair<bool, bool>(true, false), computed);

                object flow = null, gradeIn = null;
                EventHandler idle = (sender, e) =>
                {
                    foreach (ConvexCalculationDetailedSummaryForm form in System.Windows.Forms.Application.OpenForms.OfType<ConvexCalculationDetailedSummaryForm>().Where(f => f.Visible).ToArray())
                    {
                        ConvexCalculationDetailedSummaryFormModel model = (ConvexCalculationDetailedSummaryFormModel)form.FormModel;
                        flow = ((IDomainFieldDefinition)model.ConduitSummaryTableEditorModel.FieldDefinitionNamed("BasicFlowResults_Flow")).GetValue(conduit);
                        gradeIn = ((IDomainFieldDefinition)model.ConduitSummaryTableEditorModel.FieldDefinitionNamed("BoundingHydraulicGradeResults_HydraulicGradeLineIn")).GetValue(conduit);
                        form.DialogResult = DialogResult.Cancel;
                        return;
                    }
                    foreach (ConvexCalculationExecutiveSummaryForm form in System.Windows.Forms.Application.OpenForms.OfType<ConvexCalculationExecutiveSummaryForm>().Where(f => f.Visible).ToArray())
                    {
                        Button button = GVFCalculationSummaryTests.Controls(form).OfType<Button>().Single(b => b.Name == (flow == null ? "buttonDetailedSummary" : "buttonClose"));
                        button.PerformClick();
                    }
                };
                System.Windows.Forms.Application.Idle += idle;
                try
                {
                    factory.GetOpenActiveEngineCalculationSummaryAction(scenarioID).Execute();
                }
                finally
                {
                    System.Windows.Forms.Application.Idle -= idle;
                }

                // The table shows the manhole's 5 cfs in the conduit, and a hydraulic grade at its upstream end above the
                // conduit's upstream invert (100 ft) and below the manhole's rim (106 ft).
                Assert.Equal("5.00", flow);
                double upstreamGrade = double.Parse((string)gradeIn, CultureInfo.InvariantCulture);
                Assert.InRange(upstreamGrade, 100.0, 106.0);
            }
            finally
            {
                manager.CloseCurrentProject(ProjectProperties.Default);
                window.Dispose();
            }
        }
    }
}
