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
    // The job: create a new model, lay out a small storm network, compute the active scenario and open the
    // calculation summary. The storm product started in Main's order (StormProductStartTests.StartInMainsOrder) with
    // 141's window creates a new storm project; the product's compute command (the factory's
    // GetComputeActiveScenarioAction, as a user runs it: not a batch run) runs the gravity engine (GVF), behind the
    // licence check under the product's test-unit permission; the calculation summary is then opened as the compute
    // opens it outside the tests (GetOpenActiveEngineCalculationSummaryAction), and its detailed summary's conduit table
    // gives the conduit's flow and its hydraulic grades (the grades it shows are not the run's: the second test, skipped).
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
        public void TheProductsComputeRunsTheActiveScenarioAndItsSummaryGivesTheConduitsFlow()
        {
            // The table shows the manhole's 5 cfs in the conduit.
            Assert.Equal("5.00", ComputeAndOpenTheSummary("BasicFlowResults_Flow", (dataSet, conduit, scenarioID) => null).Shown);
        }

        [Fact]
        public void TheSummarysConduitTableGivesTheUpstreamGradeTheRunComputed()
        {
            TableValue grade = ComputeAndOpenTheSummary("BoundingHydraulicGradeResults_HydraulicGradeLineIn",
                (dataSet, conduit, scenarioID) => dataSet.NumericalEngine("GVFEngine").ResultDataConnection.ResultRecordDataBroker("GVFConduitResults")
                    .GetValue(conduit, scenarioID, "GVFConduitResults_HydraulicGradeIn", 0));
            Assert.Equal(Convert.ToDouble(grade.Computed), double.Parse((string)grade.Shown, CultureInfo.InvariantCulture), 2);
        }

        private sealed class TableValue
        {
            public object Shown;
            public object Computed;
        }

        /// <summary>
        /// Starts the product, creates a new project with the small storm network, runs the product's compute command on the
        /// active scenario (GVF) and opens its calculation summary as the compute opens it outside the tests; gives the value
        /// the detailed summary's conduit table shows in the named column and what computed reads of the run.
        /// </summary>
        private TableValue ComputeAndOpenTheSummary(string column, Func<IDomainDataSet, int, int, object> computed)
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

                KeyValuePair<bool, bool> result;
                TestUnitPermission.Assert();
                try
                {
                    result = factory.GetComputeActiveScenarioAction().Execute();
                }
                finally
                {
                    TestUnitPermission.RevertAssert();
                }
                // Completed, not cancelled.
                Assert.Equal(new KeyValuePair<bool, bool>(true, false), result);

                TableValue shown = new TableValue();
                bool detailed = false;
                EventHandler idle = (sender, e) =>
                {
                    foreach (ConvexCalculationDetailedSummaryForm form in System.Windows.Forms.Application.OpenForms.OfType<ConvexCalculationDetailedSummaryForm>().Where(f => f.Visible).ToArray())
                    {
                        ConvexCalculationDetailedSummaryFormModel model = (ConvexCalculationDetailedSummaryFormModel)form.FormModel;
                        shown.Shown = ((IDomainFieldDefinition)model.ConduitSummaryTableEditorModel.FieldDefinitionNamed(column)).GetValue(conduit);
                        detailed = true;
                        form.DialogResult = DialogResult.Cancel;
                        return;
                    }
                    foreach (ConvexCalculationExecutiveSummaryForm form in System.Windows.Forms.Application.OpenForms.OfType<ConvexCalculationExecutiveSummaryForm>().Where(f => f.Visible).ToArray())
                    {
                        GVFCalculationSummaryTests.Controls(form).OfType<Button>().Single(b => b.Name == (detailed ? "buttonClose" : "buttonDetailedSummary")).PerformClick();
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
                shown.Computed = computed(dataSet, conduit, scenarioID);
                return shown;
            }
            finally
            {
                manager.CloseCurrentProject(ProjectProperties.Default);
                window.Dispose();
            }
        }
    }
}
