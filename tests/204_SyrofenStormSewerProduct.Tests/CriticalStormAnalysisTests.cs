using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The job: run the critical storm analysis on two made storms. The storm product started in Main's order
    // (StormProductStartTests.StartInMainsOrder) with 141's window creates a new storm project with the small network and a
    // second scenario that carries a heavier flow; both are computed by the product's compute command (GVF) and the analysis
    // runs on them through the factory's GetCriticalStormAnalysisAction with the elements its select-elements command picks
    // and the options built as the product's summary command builds them (on the application model's user options).
    [Collection("Application descriptions")]
    public class CriticalStormAnalysisTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-critical-" + Guid.NewGuid().ToString("N"));

        public CriticalStormAnalysisTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void TheAnalysisOfTwoComputedScenariosListsTheNetworksElements()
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
                int conduit = StormProductStartTests.LayOutSmallStormNetwork(dataSet);
                int manhole = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs()[0];
                // The second scenario a child of the base one, as the scenario wizard makes its later scenarios, with a
                // system flows alternative of its own that sends the heavier storm's 9 cfs into the manhole (the 18 inch
                // conduit carries about 10 cfs full).
                int[] scenarios = { dataSet.ScenarioManager.ActiveScenarioID, dataSet.ScenarioManager.Add() };
                IScenario heavier = (IScenario)dataSet.ScenarioManager.Element(scenarios[1]);
                heavier.ParentID = scenarios[0];
                int flows = dataSet.AlternativeManager("SystemFlows").Add();
                ((ITreeElement)dataSet.AlternativeManager("SystemFlows").Element(flows)).ParentID = heavier.AlternativeID("SystemFlows");
                heavier.AlternativeID("SystemFlows", flows);
                ((IEditField)dataSet.FieldManager.AlternativeField("SystemFlows_KnownFlow", "SystemFlows", "Manhole", flows)).SetValue(manhole, 9.0);
                StormSewerProductActionFactory factory = ((IDomainApplicationModel)applicationModel).GetActionFactory<StormSewerProductActionFactory>();
                TestUnitPermission.Assert();
                try
                {
                    foreach (int scenario in scenarios)
                    {
                        dataSet.SetActiveEngineForScenario(scenario, "GVFEngine");
                        Assert.Equal(new KeyValuePair<bool, bool>(true, false), factory.GetComputeActiveScenarioAction(scenario).Execute());
                    }
                }
                finally
                {
                    TestUnitPermission.RevertAssert();
                }
                // The analysis runs as the program runs it (no test unit asserted), so it shows its progress window.
                GenericPair<int[], int[]> elements = factory.GetCriticalStormAnalysisSelectElementsAction().Execute();
                CriticalStormSummaryOptionsElement options = new CriticalStormSummaryOptionsElement(((IDomainApplicationModel)applicationModel).UserOptions);
                options.CSAAnalysisType = CSAAnalysisType.RENDATIA;
                CriticalSummaryElementManager summary = factory.GetCriticalStormAnalysisAction(scenarios, elements.Second, elements.First, options).Execute();
                // The select-elements command picks the manhole (a free outfall is left out) and the conduit; the
                // manhole's critical scenario is the one with the heavier flow, whose grade stays below the crown (OK).
                Assert.Equal(new[] { manhole }, elements.First);
                Assert.Equal(new[] { conduit }, elements.Second);
                CriticalSummaryElement row = Assert.Single(summary.Elements().Cast<CriticalSummaryElement>());
                Assert.Equal("MH-1", row.NodeLabel);
                Assert.Equal(scenarios[1], row.ScenarioID);
                Assert.Equal(CriticalSummaryStatus.OK, row.CriticalSummaryStatus);
                Assert.InRange(row.HydraulicGrade, 100.9, row.Soffit);
                // The manhole's row reads its outgoing conduit; its flow (FlowStatisticsResults) stays NaN, as the GVF
                // engine serves no flow statistics.
                Assert.Equal(conduit, row.PipeID);
                Assert.Equal("CO-1", row.PipeLabel);
                // The summary table the command opens reads its rows through the field definitions (they take the
                // table as a domain element editor model).
                Assert.Equal(manhole + ":  MH-1", new CriticalSummaryNodeTableEditorModel("CriticalSummary", project, summary, project.NumericPresentationManager).GetRowLabelAt(0));
                // The progress window the analysis opened is closed once it has run.
                Assert.Empty(System.Windows.Forms.Application.OpenForms.OfType<ProgressIndicatorForm>());
            }
            finally
            {
                manager.CloseCurrentProject(ProjectProperties.Default);
                window.Dispose();
            }
        }
    }
}
