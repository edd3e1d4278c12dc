using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Support;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Actions;
using Syrofen.Water.Forms.Support.Actions.Analysis;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The criticality analysis as the water action factory opens it (OpenCriticalityAction) on a water
    /// project (189's ScadaWaterModel, opened by the water application model as the other tests do),
    /// under X (Xvfb): the form lists the segmentation's segments and, with the criticality engine
    /// played (092's CriticalityNumericalEngine, whose run needs a licence and the native engine; the
    /// played one writes a criticality results file as the engine does and reads it back through 092's
    /// CriticalityResultDataConnection), shows the results of each segment outage.
    /// </summary>
    public class CriticalityTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217crit-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;

        public CriticalityTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            m_water.Source.BeginSchemaEdit();
            // The water schema made here has no criticality engine type; it is added with the played engine.
            INumericalEngineType engine = m_water.DataSet.DomainDataSetType().AddNumericalEngineType(StandardCalculationOptionFieldName.CriticalityNumericalEngine);
            engine.CalculationAssemblyName = typeof(PlayedCriticalityEngine).Assembly.GetName().Name;
            engine.CalculationClassName = typeof(PlayedCriticalityEngine).FullName;
            m_water.Source.EndSchemaEdit();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Criticality.wtg"));
        }

        public void Dispose()
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray())
                if (form is CriticalityParentForm)
                    form.Close();
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void TheActionShowsTheSegmentsAndComputeShowsEachOutagesResults()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            IDomainDataSet dataSet = project.DomainDataSet;
            IDomainElementManager pumps = dataSet.DomainElementManager((int)WaterDomainElementType.Pump);
            int pump1 = pumps.Add(), pump2 = pumps.Add();
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            Segmentation segmentation = new Segmentation(scenario);
            segmentation.Segments[1] = new[] { pump1, m_water.Tank };
            segmentation.Segments[2] = new[] { pump2 };

            Mock<IFeatureManager> features = new Mock<IFeatureManager>();
            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IDomainApplicationModel>()).Returns(m_model);
            state.Setup(s => s.QueryCurrentProject<IDomainProject>()).Returns(project);
            state.Setup(s => s.QueryFeatureManager<IFeatureManager>()).Returns(features.Object);
            state.Setup(s => s.QueryLayoutController<LayoutControllerBase>()).Returns((LayoutControllerBase)null);

            Assert.True(new OpenCriticalityAction(state.Object, segmentation).Execute());

            CriticalityParentForm form = System.Windows.Forms.Application.OpenForms.OfType<CriticalityParentForm>().Single();
            Assert.True(form.Visible);
            Assert.Equal(2, form.SegmentsGrid.Rows.Count);
            Assert.Equal(2, form.SegmentsGrid.Rows[0].Cells["Elements"].Value);
            Assert.Equal(0, form.ResultsGrid.Rows.Count);

            // Choosing the second segment selects its elements in the drawing.
            form.SegmentsGrid.CurrentCell = form.SegmentsGrid.Rows[1].Cells[0];
            features.Verify(f => f.AddToSelection(It.Is<HmIDCollection>(ids => ids.Count == 1 && ids[0] == pump2), project));

            form.ComputeButton.PerformClick();

            Assert.Equal(1, PlayedCriticalityEngine.RunsOn(scenario.Id));
            Assert.Equal(3, form.ResultsGrid.Rows.Count);
            Assert.Equal(2, form.ResultsGrid.Rows[1].Cells["Segment"].Value);
            Assert.Equal(40.0, (double)form.ResultsGrid.Rows[1].Cells["System Shortfall (%)"].Value, 6);
            // An unbalanced outage gives no supplied flow.
            Assert.False((bool)form.ResultsGrid.Rows[2].Cells["Balanced"].Value);
            Assert.True(double.IsNaN((double)form.ResultsGrid.Rows[2].Cells["System Supplied"].Value));
            // The average is over all outages, of the balanced ones' shortfalls (094).
            Assert.Equal((10.0 + 40.0) / 3, form.CriticalityParentFormModel.AverageSystemShortfallPercent, 6);
            Assert.Contains("Largest system shortfall: 70", form.SummaryText);

            // A second request shows the open form again instead of building another.
            Assert.True(new OpenCriticalityAction(state.Object, segmentation).Execute());
            Assert.Single(System.Windows.Forms.Application.OpenForms.OfType<CriticalityParentForm>());
        }

        private sealed class Segmentation : ICriticalitySegmentationModel
        {
            public readonly SortedDictionary<int, int[]> Segments = new SortedDictionary<int, int[]>();

            public Segmentation(IScenario scenario)
            {
                Scenario = scenario;
            }

            public IScenario Scenario { get; private set; }

            public HmIDCollection SegmentIDs
            {
                get { return new HmIDCollection(Segments.Keys.ToArray()); }
            }

            public HmIDCollection SegmentElementIDs(int segmentID)
            {
                return new HmIDCollection(Segments[segmentID]);
            }
        }
    }

    /// <summary>
    /// The criticality engine (092's CriticalityNumericalEngine, whose run needs a licence and the
    /// native engine) played: for each scenario it writes a criticality results file of three segment
    /// outages (10 % and 40 % shortfall, then an unbalanced one at 70 %) where the engine writes it,
    /// read back through the engine's own result connection.
    /// </summary>
    public sealed class PlayedCriticalityEngine : NullNumericalEngine
    {
        private static readonly Dictionary<int, int> s_runs = new Dictionary<int, int>();

        public PlayedCriticalityEngine(IDomainDataSet domainDataSet, string numericalEngineTypeName)
            : base(domainDataSet, numericalEngineTypeName)
        {
        }

        public static int RunsOn(int scenarioID)
        {
            int runs;
            return s_runs.TryGetValue(scenarioID, out runs) ? runs : 0;
        }

        protected override IResultDataConnection NewResultDataConnection()
        {
            return new CriticalityResultDataConnection(DomainDataSet, this);
        }

        protected override void RunImpl(ModelingElementCollection scenarios)
        {
            foreach (IScenario scenario in scenarios)
            {
                s_runs[scenario.Id] = RunsOn(scenario.Id) + 1;
                CriticalityResults results = new CriticalityResults();
                results.set_SystemDemanded(100.0);
                results.Add_StatisticsResult(Outage(1, true, 0.1));
                results.Add_StatisticsResult(Outage(2, true, 0.4));
                results.Add_StatisticsResult(Outage(3, false, 0.7));

                CriticalityReaderWriter writer = new CriticalityReaderWriter(results);
                writer.Open(CriticalityResultDataConnection.OutputFileName(DomainDataSet, scenario.Id));
                IStorageManager manager = writer.get_StorageManater();
                manager.Register(writer);
                manager.Write(new StorageWriteContext(0, new Version("1.0.0.0"), string.Empty));
                manager.Close();
                writer.Close();
            }
        }

        private static CriticalityStatisticsResult Outage(int segment, bool balanced, double shortfall)
        {
            CriticalityStatisticsResult outage = new CriticalityStatisticsResult();
            outage.set_SegmentID(segment);
            outage.set_IsBalanced(balanced);
            outage.set_IsSatisfied(shortfall < 0.2);
            outage.set_SystemSupplied(100.0 * (1 - shortfall));
            outage.set_SystemShortfallPercent(shortfall);
            outage.set_UnstatisfiedPressureNodeIds(new HmIDCollection());
            return outage;
        }
    }
}
