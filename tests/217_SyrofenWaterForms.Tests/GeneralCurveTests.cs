/*
 * Runs the general curve computations of the water editors against a played engine rather than a
 * real solver. The constructor edits the SCADA water model's schema so that its engine type names
 * PlayedCurveEngine as the calculation class. It then copies the database as the project
 * prototype, so the project's data set creates that engine. Each test adds a pump or hydrant and
 * asks a graph model, or the hydrant editor's form model, to compute one series per selected time.
 * The points are checked against the same static formulas the engine uses. PlayedCurveEngine
 * stores the flows of its last calculation per time and derives heads or pressures from them when
 * asked.
 */
using System;
using System.IO;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The general curves of a water project (138's model, opened by the water application model as
    /// the other tests do), computed as their editors' form models compute them: a pump's system head
    /// curve and a hydrant's flow curve, whose graph models ask the scenario's engine (played below,
    /// as the SCADA tests play 092's engine, whose run needs a licence) for each selected time and
    /// make one series per time; the results table shows the points.
    /// </summary>
    public class GeneralCurveTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test gets its own
        /// directory and project.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217cv-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;

        public GeneralCurveTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            // The schema change is bracketed by Begin/EndSchemaEdit and made before the source is
            // closed and copied, so the prototype the project is created from already carries it.
            m_water.Source.BeginSchemaEdit();
            INumericalEngineType engine = m_water.DataSet.DomainDataSetType().NumericalEngineType("EpaNetEngine");
            // The engine type is pointed at PlayedCurveEngine by assembly name and full type name;
            // the third test relies on this when it casts the engine it gets back.
            engine.CalculationAssemblyName = typeof(PlayedCurveEngine).Assembly.GetName().Name;
            engine.CalculationClassName = typeof(PlayedCurveEngine).FullName;
            m_water.Source.EndSchemaEdit();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Pumps.wtg"));
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void EachSelectedTimeGivesAHeadAgainstFlowSeriesShownInTheResultsTable()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            IDomainDataSet dataSet = project.DomainDataSet;
            NumericPresentationManager npm = project.NumericPresentationManager;
            // The water product's formatters for the system head and for times, which the test project lacks.
            npm.AddFormatter(new NumericFormatter((int)StandardNumericFormatters.SystemHeadNumericDisplayFormatter, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SystemHeadNumericDisplayFormatter), Unit.Feet, "n", 2));
            npm.AddFormatter(new NumericFormatter((int)StandardNumericFormatters.Minutes, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Minutes), Unit.Minutes, "n", 1));

            IDomainElementManager pumps = dataSet.DomainElementManager((int)WaterDomainElementType.Pump);
            int pump = pumps.Add();
            ((IEditField)pumps.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(pump, true);

            // With a maximum flow of 2.0 and 4 intervals, the played engine gives flows 0, 0.5,
            // 1.0, 1.5 and 2.0 for each time.
            SystemHeadCurveElement curve = new SystemHeadCurveElement { ElementId = pump, MaximumFlow = 2.0, NumberOfIntervals = 4 };
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            INumericalEngine engine = dataSet.NumericalEngine(scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));
            PressureEngineLicenseProvider license = new PressureEngineLicenseProvider(m_model.LicensedFeatureSet.GetActiveLicense(), FeatureTrackingGUIDs.AnalysisCompute, FeatureTrackingGUIDs.AnalysisComputeSCADA);

            SystemHeadCurveGraphModel graph = new SystemHeadCurveGraphModel(dataSet, npm, curve, engine, license);
            // Times 0 and 7200 go to the engine in one call, which stores one flow array per time.
            Assert.True(graph.Compute(pump, curve.MaximumFlow, curve.NumberOfIntervals, new[] { 0, 7200 }));

            Assert.Equal(2, graph.GraphSeriesModels.Count);
            // The map's keys are compared in order, as doubles, to the two requested times.
            Assert.Equal(new double[] { 0, 7200 }, graph.GraphSeriesMap.Keys);
            // The points of each time as the engine gave them, by their index.
            Assert.Equal(1.0, graph.FlowFields[1].GetDoubleValue(2), 6);
            Assert.Equal(PlayedCurveEngine.Head(7200, 1.0), graph.HeadFields[1].GetDoubleValue(2), 6);
            Assert.Equal(PlayedCurveEngine.Head(0, 1.5), graph.HeadFields[0].GetDoubleValue(3), 6);

            using (GeneralCurveTableEditorModel table = new GeneralCurveTableEditorModel(npm, graph, dataSet, "GeneralCurveResultsTable"))
            {
                // One row per point: 4 intervals give 5 rows.
                Assert.Equal(curve.NumberOfIntervals + 1, table.Count);
                Assert.Equal(4, table.FieldDefinitions.Count);
            }
        }

        [Fact]
        public void AHydrantFlowCurveGivesThePressureAgainstFlowAtEachTime()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            IDomainDataSet dataSet = project.DomainDataSet;
            NumericPresentationManager npm = project.NumericPresentationManager;
            npm.AddFormatter(new NumericFormatter((int)StandardNumericFormatters.Minutes, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Minutes), Unit.Minutes, "n", 1));
            IDomainElementManager hydrants = dataSet.DomainElementManager((int)WaterDomainElementType.FireHydrant);
            int hydrant = hydrants.Add();
            ((IEditField)hydrants.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(hydrant, true);
            // A nominal flow of 3.0 over 3 intervals gives flows 0, 1, 2 and 3.
            HydrantFlowCurveElement curve = new HydrantFlowCurveElement { ElementId = hydrant, NominalHydrantFlow = 3.0, NumberOfIntervals = 3 };

            // As the hydrant flow curve editor computes it: its form model makes the graph model on the
            // scenario's engine for the times chosen in its list (the steady state's one time here).
            using (HydrantFlowCurveSingleElementEditorFormModel formModel = new HydrantFlowCurveSingleElementEditorFormModel(m_model, curve, null))
            {
                Assert.Equal(1, formModel.TimeRangeListViewModel.Count);
                // Time 0 is the single time passed, matching the one entry the list holds.
                IGraphModel graph = formModel.Compute(new[] { 0 });

                Assert.NotNull(graph);
                Assert.True(formModel.CanReport());
                Assert.Equal(1, graph.GraphSeriesModels.Count);
                Assert.Equal(2, graph.GraphSeriesModels[0].FieldDefinitions.Length);
                // The second field definition holds the pressures: index 2 is flow 2.0, so the
                // pressure is 80 − 0 − 4 × 2² = 64.
                Assert.Equal(PlayedCurveEngine.Pressure(0, 2.0), (double)graph.GraphSeriesModels[0].FieldDefinitions[1].GetValues(graph.GraphSeriesModels[0]).GetValue(2), 6);
                // The form model's results table holds one row per point, 3 intervals giving 4
                // rows.
                Assert.Equal(curve.NumberOfIntervals + 1, formModel.GeneralCurveTableModel.Count);
            }
        }

        [Fact]
        public void APumpOutsideTheActiveTopologyIsRefused()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            IDomainDataSet dataSet = project.DomainDataSet;
            IDomainElementManager pumps = dataSet.DomainElementManager((int)WaterDomainElementType.Pump);
            int pump = pumps.Add();
            ((IEditField)pumps.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(pump, false);
            SystemHeadCurveElement curve = new SystemHeadCurveElement { ElementId = pump, MaximumFlow = 2.0, NumberOfIntervals = 4 };
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            INumericalEngine engine = dataSet.NumericalEngine(scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));
            SystemHeadCurveGraphModel graph = new SystemHeadCurveGraphModel(dataSet, project.NumericPresentationManager, curve, engine,
                new PressureEngineLicenseProvider(m_model.LicensedFeatureSet.GetActiveLicense(), FeatureTrackingGUIDs.AnalysisCompute, FeatureTrackingGUIDs.AnalysisComputeSCADA));

            // The refusal surfaces as an ApplicationException thrown out of Compute.
            Assert.Throws<ApplicationException>(() => graph.Compute(pump, curve.MaximumFlow, curve.NumberOfIntervals, new[] { 0 }));
            // A count of zero shows the refusal happens before the engine is asked for any curve.
            Assert.Equal(0, ((PlayedCurveEngine)engine).Runs);
        }
    }

    /// <summary>
    /// The water model's engine (092's WaterNumericalEngine, whose run needs a licence) played for
    /// the general curves: for each time it gives the flows from 0 to the maximum (or nominal) flow in
    /// equal steps, for a system head curve a head that rises with the flow squared above a static
    /// head that grows with the time, for a hydrant flow curve a pressure that falls with the flow
    /// squared.
    /// </summary>
    public sealed class PlayedCurveEngine : NullNumericalEngine, ISystemHeadCurveGenerator, IHydrantCurveGenerator
    {
        /// <summary>
        /// Flow arrays keyed by time step, replaced on each calculation; a time listed twice in one
        /// call keeps only one entry.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, double[]> m_flows = new System.Collections.Generic.Dictionary<int, double[]>();

        public PlayedCurveEngine(IDomainDataSet domainDataSet, string numericalEngineTypeName)
            : base(domainDataSet, numericalEngineTypeName)
        {
        }

        /// <summary>
        /// Counts calls to the five-argument CalculateSystemHeadCurve, which every other
        /// calculation entry point passes through, including hydrant curves.
        /// </summary>
        public int Runs { get; private set; }

        public static double Head(int time, double flow)
        {
            // A static part of 40 plus one per hour of time (time in seconds / 3600), plus 25
            // times the flow squared; for example, Head(0, 2.0) = 140.
            return 40.0 + time / 3600.0 + 25.0 * flow * flow;
        }

        public static double Pressure(int time, double flow)
        {
            // Starts at 80, loses one per hour of time and 4 times the flow squared; for example,
            // Pressure(3600, 1.0) = 75.
            return 80.0 - time / 3600.0 - 4.0 * flow * flow;
        }

        /// <summary>
        /// Chooses between Pressure and Head for every time when Y values are read; only the last
        /// calculation decides it.
        /// </summary>
        private bool m_hydrant;

        public void CalculateHydrantCurve(int nodeId, double nominalFlow, int numberOfIntervals, int[] timeSteps)
        {
            // The flag is set after the delegated call, because that call resets it to false; in
            // the other order, hydrant curves would come back as heads.
            CalculateSystemHeadCurve(nodeId, nominalFlow, numberOfIntervals, timeSteps, new int[0]);
            m_hydrant = true;
        }

        public void CalculateSystemHeadCurve(int pumpId, double maximumFlow, int numberOfIntervals, int[] timeSteps, int[] pumpStationPumpIds)
        {
            Runs++;
            m_hydrant = false;
            // Earlier results are dropped, so only the times of the latest calculation can be
            // read.
            m_flows.Clear();
            foreach (int time in timeSteps)
            {
                double[] flows = new double[numberOfIntervals + 1];
                for (int i = 0; i <= numberOfIntervals; i++)
                    flows[i] = maximumFlow * i / numberOfIntervals;
                m_flows[time] = flows;
            }
        }

        public void CalculateSystemHeadCurve(int pumpId, double maximumFlow, int numberOfIntervals, int[] timeSteps)
        {
            CalculateSystemHeadCurve(pumpId, maximumFlow, numberOfIntervals, timeSteps, new int[0]);
        }

        public double[] GetXValuesForTime(int timeStep)
        {
            // Reading a time that the last calculation did not include throws KeyNotFoundException
            // from the dictionary.
            return m_flows[timeStep];
        }

        public double[] GetYValuesForTime(int timeStep)
        {
            // Y values are recomputed from the stored flows on each call, not stored.
            return Array.ConvertAll(m_flows[timeStep], q => m_hydrant ? Pressure(timeStep, q) : Head(timeStep, q));
        }

        public bool HasUnbalancedCurvePoints { get { return false; } }
        public bool HasNonSolvableCurvePoints { get { return false; } }
        public bool HasPDDWithThresholdPressure { get { return false; } }
        /// <summary>
        /// The number of distinct times of the last calculation, not the length of the timeSteps
        /// array.
        /// </summary>
        public int NumberOfCurveTimeSteps { get { return m_flows.Count; } }
        public bool IsCurveCalculation { get { return true; } }
    }
}
