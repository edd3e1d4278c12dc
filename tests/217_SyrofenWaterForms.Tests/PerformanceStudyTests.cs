/*
 * Seeds ScadaWaterModel's data set before copying its database. It writes five hourly readings
 * each of flow, suction pressure and discharge pressure into the SCADA source's SQLite Readings
 * table. It also adds one signal per reading label and a pump at elevation 100 entered in meters.
 * Every test then works on a project created from that copy. Four tests cover PerformanceStudy for
 * the pump: the pressure data table, its saved settings, the end-date option and the system head
 * curve times. The others cover the historical signal list from WaterScadaElementLibrary and
 * PumpPerformancePlotChartControl over a mocked graph model.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using Moq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Library;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.UserControls.Components.Curves.PumpPerformance;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The pump performance study (PerformanceStudy, the study the performance study wizard edits for a
    /// pump) on a pump of a water project (138's model with a SCADA database source, opened by the
    /// water application model as the other tests do): the study made for the pump is found again for
    /// it, its gauges stand at the pump's elevation, and its pressure data table reads the pump's flow,
    /// suction and discharge pressure signals over the study's period into rows of flow and pump head,
    /// leaving out the readings at zero flow.
    /// </summary>
    public class PerformanceStudyTests : IDisposable
    {
        /// <summary>
        /// Index n is the reading at Start plus n hours. The zero flow at hour 0 is the reading the
        /// pressure table drops.
        /// </summary>
        private static readonly double[] Flows = { 0.0, 500.0, 600.0, 700.0, 800.0 };
        private static readonly double[] Discharges = { 60.0, 62.0, 64.0, 66.0, 68.0 };
        /// <summary>
        /// Constant suction pressure. For hour 1 the expected head is 62 - 20 = 42 psi, converted
        /// to feet of water.
        /// </summary>
        private const double Suction = 20.0;
        /// <summary>
        /// Written with the elevation field's working unit set to meters; the study's gauge
        /// elevations are expected to equal it.
        /// </summary>
        private const double PumpElevation = 100.0;

        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217ps-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;
        private readonly int m_pump, m_flowSignal, m_suctionSignal, m_dischargeSignal;

        public PerformanceStudyTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();

            // The pump's flow (gpm) and its suction and discharge pressures (psi), read hourly by the
            // model's SCADA data source.
            ISupportElementManager sources = m_water.DataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
            // The readings database's path is read from the source's "DatabaseType_DatasourcePath"
            // field.
            string readings = (string)sources.SupportElementField("DatabaseType_DatasourcePath").GetValue(m_water.DataSourceID);
            // Opened through the ODBC SQLite3 driver, which must be installed where the tests run.
            using (OdbcConnection connection = new OdbcConnection("Driver=SQLite3;Database=" + readings))
            {
                connection.Open();
                for (int hour = 0; hour < Flows.Length; hour++)
                {
                    // Hours 0 to 4 after Start, written as "yyyy-MM-dd HH:mm:ss" text.
                    string time = ScadaWaterModel.Start.AddHours(hour).ToString("yyyy-MM-dd HH:mm:ss");
                    Insert(connection, "Q", Flows[hour], time);
                    Insert(connection, "SP", Suction, time);
                    Insert(connection, "DP", Discharges[hour], time);
                }
            }
            // The source reads flow in gallons per minute and pressure in psi. Set takes the
            // manager, field name, value and element id.
            ScadaWaterModel.Set(sources, "ScadaUnit_Flow", (int)UnitConversionManager.UnitIndex.GPM, m_water.DataSourceID);
            ScadaWaterModel.Set(sources, "ScadaUnit_Pressure", (int)UnitConversionManager.UnitIndex.PSI, m_water.DataSourceID);
            // Each signal's label matches the signal column used for its rows in Readings.
            m_flowSignal = NewSignal("Q");
            m_suctionSignal = NewSignal("SP");
            m_dischargeSignal = NewSignal("DP");

            IDomainElementManager pumps = m_water.DataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
            m_pump = pumps.Add();
            IUnitizedField elevation = (IUnitizedField)pumps.DomainElementField("Physical_NodeElevation", "Physical");
            // The working unit is set before SetValue, so 100 is taken as meters.
            elevation.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            ((IEditField)elevation).SetValue(m_pump, PumpElevation);

            // Copied only after all seeding, so every project made from the copy has the readings,
            // signals and pump.
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Performance.wtg"));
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
        public void TheStudyOfAPumpReadsItsFlowsAndHeadsFromTheScadaSignals()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            NumericPresentationManager formatters = project.NumericPresentationManager;

            using (PerformanceStudy study = new PerformanceStudy(project.DomainDataSet, formatters, m_pump))
            {
                // The pump has no saved study yet, and both gauges start at the pump's elevation.
                Assert.True(study.IsNewStudy);
                Assert.Equal(m_pump, study.PumpID);
                Assert.Equal(PumpElevation, study.SuctionGaugeElevation, 6);
                Assert.Equal(PumpElevation, study.DischargeGaugeElevation, 6);

                ReadTheSignalsFromTheStart(study);
                // One day ahead of the initial date and time covers all five hourly readings.
                study.DaysAhead = 1;

                PerformanceStudyPressureDataTableManager table = study.PressureDataTableManager;
                // ReQuery fills the table from the signals over the study's period.
                table.ReQuery();

                // The reading at zero flow is left out; the head is the discharge less the suction
                // grade (both gauges at the pump), in feet of water.
                Assert.Equal(Flows.Length - 1, table.Count);
                // Row i is hour i + 1 because hour 0 is dropped. For example, row 0 is at Start +
                // 1 h with flow 500 and head (62 - 20) psi in feet of water.
                for (int i = 0; i < table.Count; i++)
                {
                    DataRow row = table.DataTable.Rows[i];
                    Assert.Equal(ScadaWaterModel.Start.AddHours(i + 1), (DateTime)row["TimeStamp"]);
                    Assert.Equal(Flows[i + 1], (double)row["Flow"], 6);
                    Assert.Equal(Unit.FeetOfH2O.ConvertFrom(Discharges[i + 1] - Suction, Unit.PSI), (double)row["Head"], 6);
                }
            }

            // The pump's study is found again for it.
            using (PerformanceStudy again = new PerformanceStudy(project.DomainDataSet, formatters, m_pump))
            {
                // A second study for the same pump, built after the first is disposed, is an
                // existing one and keeps its flow signal.
                Assert.False(again.IsNewStudy);
                Assert.Equal(m_flowSignal, again.FlowSignalID);
            }
        }

        [Fact]
        public void AStudyEndingAtADateReadsTheReadingsUpToThatDate()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;

            using (PerformanceStudy study = new PerformanceStudy(project.DomainDataSet, project.NumericPresentationManager, m_pump))
            {
                ReadTheSignalsFromTheStart(study);
                // The period ends at a date and time of its own; the days-ahead count is not used.
                study.EndDateType = (int)PerformanceStudyEndDateType.Date;
                study.DaysAhead = 0;
                study.DateType_Date = ScadaWaterModel.Start.Date.AddDays(1);
                study.DateType_Time = ScadaWaterModel.Start;

                PerformanceStudyPressureDataTableManager table = study.PressureDataTableManager;
                table.ReQuery();

                // The period still holds the four nonzero-flow readings.
                Assert.Equal(Flows.Length - 1, table.Count);
            }
        }

        [Fact]
        public void TheSystemHeadCurveTimesFollowTheTimeStepsAndKeepTheirChoiceWhenReloaded()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            IDomainDataSet dataSet = project.DomainDataSet;
            // Sets the active scenario's EpaNetEngine options to a 3-hour duration with a 1-hour
            // hydraulic step. Both values are written in hours through their working units.
            ICalculationOptionsManager options = dataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
            int optionsID = ((IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID)).CalculationOptionsID("EpaNetEngine");
            ((IEditField)options.CalculationOptionsField("TimeAnalysisType")).SetValue(optionsID, 1);
            IUnitizedField duration = (IUnitizedField)options.CalculationOptionsField("EpsType_Duration");
            duration.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
            ((IEditField)duration).SetValue(optionsID, 3.0);
            IUnitizedField step = (IUnitizedField)options.CalculationOptionsField("EpsType_HydraulicTimeStep");
            step.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
            ((IEditField)step).SetValue(optionsID, 1.0);

            using (PerformanceStudy study = new PerformanceStudy(dataSet, project.NumericPresentationManager, m_pump))
            {
                // One time a step over the three hours, the first chosen.
                ICollectionFieldListManager times = study.SystemHeadCurveTimes;
                IEditField selected = (IEditField)times.Field("SystemHeadCurveTimes_IsSelected");
                // A 3-hour duration with a 1-hour step gives the times 0, 1, 2 and 3, so four
                // entries.
                Assert.Equal(4, times.Count);
                Assert.Equal(new[] { true, false, false, false }, Selection(times, selected));

                selected.SetValue(0, false);
                selected.SetValue(2, true);
                // Selection moves from the first time to the third. Rebuilding the list with
                // LoadSystemHeadCurveTimes and assigning it back must keep that choice.
                study.SystemHeadCurveTimes = study.LoadSystemHeadCurveTimes(times, true);

                times = study.SystemHeadCurveTimes;
                Assert.Equal(new[] { false, false, true, false }, Selection(times, (IEditField)times.Field("SystemHeadCurveTimes_IsSelected")));
            }
        }

        [Fact]
        public void TheStudysSignalChoicesAreTheSignalsOfTheHistoricalSourcesAfterNone()
        {
            // The study's signal lists (PumpPerformanceStudyEditorModel) come from WaterScadaElementLibrary:
            // a none entry, then the signals of the sources that support historical data only.
            IDomainDataSet dataSet = ((IDomainProject)m_model.ProjectManager.CurrentProject).DomainDataSet;
            ISupportElementManager sources = dataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
            // The model's own source is marked as supporting historical data. A second source,
            // marked as not supporting it, gets one signal that must not be offered.
            ScadaWaterModel.Set(sources, "ScadaDataSource_SupportsHistoricalData", true, m_water.DataSourceID);
            int realtimeSource = sources.Add();
            ScadaWaterModel.Set(sources, "ScadaDataSource_SupportsHistoricalData", false, realtimeSource);
            ISupportElementManager signals = dataSet.SupportElementManager((int)SupportElementType.ScadaSignal);
            int realtimeSignal = signals.Add();
            ScadaWaterModel.Set(signals, "ScadaSignal_ScadaDatasourceID", realtimeSource, realtimeSignal);

            IList choices = WaterScadaElementLibrary.GetHistoricalSignals(dataSet, ElementIdentifierFormat.LabelOnly);

            // The first entry is the none choice, with value 0.
            Assert.Equal(0, ((DictionaryEntryEx)choices[0]).Value);
            int[] offered = choices.Cast<DictionaryEntryEx>().Skip(1).Select(entry => (int)entry.Value).ToArray();
            // After the none entry, the offered ids are checked against the three signals of the
            // historical source, and the realtime signal and 0 must not appear.
            Assert.Subset(new System.Collections.Generic.HashSet<int>(offered), new System.Collections.Generic.HashSet<int> { m_flowSignal, m_suctionSignal, m_dischargeSignal });
            Assert.DoesNotContain(realtimeSignal, offered);
            Assert.DoesNotContain(0, offered);
        }

        /// <summary>
        /// The study's pump curve chart (PumpPerformancePlotChartControl) over a graph model as
        /// PerformanceStudyGraphModel leaves it for a study without measured efficiency rows: the
        /// computed efficiency curve is there, the head operating points are there, but there is no
        /// efficiency operating point. The chart draws the efficiency curve on the right axis.
        /// </summary>
        [Fact]
        public void AStudyChartWithoutMeasuredEfficienciesDrawsTheEfficiencyCurve()
        {
            NumericPresentationManager formatters = m_model.ProjectManager.CurrentProject.NumericPresentationManager;
            // Three curve points: flows of 0, 500 and 1000 gpm against efficiencies of 0, 70 and
            // 55 percent.
            Mock<ICurvePlotUnitizedGraphFieldDefinition> flows = Definition(formatters, StandardNumericFormatters.Flow, Unit.GPM, new[] { 0.0, 500.0, 1000.0 });
            Mock<ICurvePlotUnitizedGraphFieldDefinition> efficiencies = Definition(formatters, StandardNumericFormatters.Efficiency, Unit.PercentPercent, new[] { 0.0, 70.0, 55.0 });
            Mock<ICurvePlotGraphSeriesModel> curve = new Mock<ICurvePlotGraphSeriesModel>();
            curve.Setup(c => c.HorizontalAxisGraphFieldDefinition).Returns(flows.Object);
            curve.Setup(c => c.VerticalAxisGraphFieldDefinition).Returns(efficiencies.Object);
            Mock<ICurvePlotGraphModel> graph = new Mock<ICurvePlotGraphModel>();
            graph.Setup(g => g.CurveType).Returns((int)PumpCurve.Efficiency);
            graph.Setup(g => g.TimeMode).Returns(PlotTimeMode.CurrentTime);
            // The graph reports operating points but returns null for the efficiency one, the
            // state left for a study without measured efficiencies.
            graph.Setup(g => g.HasOperatingPointGraphSeriesModel).Returns(true);
            graph.Setup(g => g.HasEfficiencyCurvePlotGraphSeriesModel).Returns(true);
            graph.Setup(g => g.EfficiencyCurvePlotGraphSeriesModel).Returns(curve.Object);
            graph.Setup(g => g.EfficiencyOperatingPointGraphSeriesModel).Returns((IOperatingPointGraphSeriesModel)null);

            using (PumpPerformancePlotChartControl chart = new PumpPerformancePlotChartControl())
            {
                chart.GraphModel = graph.Object;
                chart.Refresh();

                // Exactly one series is drawn: the efficiency curve, tagged "efficiency", on the
                // right axis, with one point per value.
                Steema.TeeChart.Styles.Series drawn = Assert.Single(chart.Chart.Series.Cast<Steema.TeeChart.Styles.Series>());
                Assert.Equal("efficiency", drawn.Tag);
                Assert.Equal(Steema.TeeChart.Styles.VerticalAxis.Right, drawn.VertAxis);
                Assert.Equal(3, drawn.Count);
            }
        }

        /// <summary>
        /// A curve's field of the given values, shown with the study's formatter of that kind (the
        /// formatter added where 190's test project does not register it).
        /// </summary>
        private static Mock<ICurvePlotUnitizedGraphFieldDefinition> Definition(NumericPresentationManager formatters, StandardNumericFormatters formatter, Unit unit, double[] values)
        {
            string name = NumericFormatterLibrary.GetNumericFormatterName(formatter);
            // The formatter is added only when the project does not already have one by that name,
            // with "n" format and 2 digits in the given unit.
            if (formatters[name] == null)
                formatters.AddFormatter(new NumericFormatter((int)formatter, name, unit, "n", 2, unit, unit));
            Mock<ICurvePlotUnitizedGraphFieldDefinition> definition = new Mock<ICurvePlotUnitizedGraphFieldDefinition>();
            // Every series asks for the same values, whatever series model it passes.
            definition.Setup(d => d.GetValues(It.IsAny<IGraphSeriesModel>())).Returns(values);
            definition.Setup(d => d.Label).Returns(formatter.ToString());
            definition.Setup(d => d.DisplayUnit).Returns(unit);
            definition.Setup(d => d.NumericFormatterEditorModel()).Returns(new NumericFormatterEditorModel(name, formatters, 0));
            return definition;
        }

        /// <summary>
        /// Reads each row's IsSelected flag into an array in row order, for comparing whole
        /// selections.
        /// </summary>
        private static bool[] Selection(ICollectionFieldListManager times, IEditField selected)
        {
            bool[] selection = new bool[times.Count];
            for (int i = 0; i < selection.Length; i++)
                selection[i] = (bool)selected.GetValue(i);
            return selection;
        }

        /// <summary>
        /// Has the study read the pump's flow and its suction and discharge pressure signals, from
        /// the first reading on.
        /// </summary>
        private void ReadTheSignalsFromTheStart(PerformanceStudy study)
        {
            study.FlowSignalID = m_flowSignal;
            // Suction and discharge are both read as pressures; the period starts at Start's date
            // and time.
            study.SuctionDataType = SuctionDataTypeEnum.Pressure;
            study.SuctionPressureSignalID = m_suctionSignal;
            study.DischargeDataType = DischargeDataTypeEnum.Pressure;
            study.DischargePressureSignalID = m_dischargeSignal;
            study.InitialDate = ScadaWaterModel.Start.Date;
            study.InitialTime = ScadaWaterModel.Start;
        }

        /// <summary>
        /// Adds a signal on the model's SCADA source whose label is the one its Readings rows
        /// carry.
        /// </summary>
        private int NewSignal(string label)
        {
            ISupportElementManager signals = m_water.DataSet.SupportElementManager((int)SupportElementType.ScadaSignal);
            int id = signals.Add();
            ScadaWaterModel.Set(signals, "ScadaSignal_ScadaDatasourceID", m_water.DataSourceID, id);
            ScadaWaterModel.Set(signals, "ScadaSignal_SignalLabel", label, id);
            return id;
        }

        private static void Insert(OdbcConnection connection, string signal, double value, string time)
        {
            // ODBC binds "?" parameters by position, so the values go in column order: label,
            // value, time and a false flag.
            using (OdbcCommand command = new OdbcCommand("INSERT INTO Readings VALUES (?, ?, ?, ?)", connection))
            {
                command.Parameters.AddWithValue("?", signal);
                command.Parameters.AddWithValue("?", value);
                command.Parameters.AddWithValue("?", time);
                command.Parameters.AddWithValue("?", false);
                command.ExecuteNonQuery();
            }
        }
    }
}
