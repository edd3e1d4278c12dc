/*
 * Tests the SCADA simulator editor model's baseline scenario field against two scenarios that
 * differ only in time analysis type. Setup labels the new project's active scenario "EPS base" and
 * sets its EpaNetEngine options to EPS, then adds a separate options record set to steady state
 * and a scenario "Steady" that uses it. The private properties look up the current project,
 * options manager, time analysis field and simulator manager afresh on each access, and
 * NewEditorModel builds an editor over the current simulator ID. The tests check which scenarios
 * are offered and saved as baseline, when the baseline's extra edit command is enabled, and how
 * scenario-deletion notifications change the baseline.
 */
using System;
using System.Collections;
using System.IO;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Library;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.SCADA;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The SCADA simulator's editor model (SCADAConnectSimulatorEditorModel), built over the
    /// project's simulator record as the water simulator's form model builds it, on a water project
    /// (189's ScadaWaterModel) with two scenarios: the base one with extended period (EPS) options and
    /// a steady-state one with options of its own.
    /// </summary>
    public class ScadaSimulatorEditorModelTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217sim-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;
        /// <summary>
        /// The EPS options ID is kept so a test can later switch that scenario to steady state.
        /// </summary>
        private readonly int m_epsScenarioID, m_steadyScenarioID, m_epsOptionsID;

        public ScadaSimulatorEditorModelTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Simulator network.wtg"));

            IScenarioManager scenarios = Project.DomainDataSet.ScenarioManager;
            // The new project's active scenario becomes the EPS scenario.
            m_epsScenarioID = scenarios.ActiveScenarioID;
            scenarios.Element(m_epsScenarioID).Label = "EPS base";
            m_epsOptionsID = ((IScenario)scenarios.Element(m_epsScenarioID)).CalculationOptionsID("EpaNetEngine");
            // The enum is cast to int before it is stored in the field.
            TimeAnalysis.SetValue(m_epsOptionsID, (int)EpaNetEngine_TimeAnalysisTypeEnum.EpsType);

            // A separate options record, so setting it to steady state leaves the EPS scenario's
            // options untouched.
            int steadyOptionsID = Options.Add();
            TimeAnalysis.SetValue(steadyOptionsID, (int)EpaNetEngine_TimeAnalysisTypeEnum.SteadyStateType);
            m_steadyScenarioID = scenarios.Add();
            scenarios.Element(m_steadyScenarioID).Label = "Steady";
            ((IScenario)scenarios.Element(m_steadyScenarioID)).CalculationOptionsID("EpaNetEngine", steadyOptionsID);
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Dispose();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        private IDomainProject Project
        {
            // Read on each access; it resolves only after the constructor has created the project.
            get { return (IDomainProject)m_model.ProjectManager.CurrentProject; }
        }

        private ICalculationOptionsManager Options
        {
            get { return Project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine"); }
        }

        private IEditField TimeAnalysis
        {
            get { return (IEditField)Options.CalculationOptionsField("TimeAnalysisType"); }
        }

        private ISupportElementManager Simulators
        {
            get { return Project.DomainDataSet.SupportElementManager((int)SupportElementType.SCADAConnectSimulator); }
        }

        /// <summary>As SCADAWaterSimulatorFormModel.NewEditorModel builds it.</summary>
        private SCADAConnectSimulatorEditorModel NewEditorModel()
        {
            // Built over whichever simulator ID the library reports for the data set; the first
            // test reads that ID again after Commit.
            return new SCADAConnectSimulatorEditorModel(OPCPublishingLibrary.GetCurrentSCADAConnectSimulatorID(Project.DomainDataSet), Simulators,
                Project.NumericPresentationManager, m_model.SupportElementEventChannel, Project.UndoManager, m_model, Project);
        }

        [Fact]
        public void BaselineChoicesAreTheEpsScenariosAndTheChosenOneIsSavedOnTheSimulatorRecord()
        {
            using (SCADAConnectSimulatorEditorModel model = NewEditorModel())
            {
                ChoiceDomainFieldDefinition baseline = (ChoiceDomainFieldDefinition)model.FieldDefinitionNamed("SCADAConnectSimulator_BaselineScenario");
                // Each choice pairs a scenario label (Key) with its scenario ID (Value).
                IList choices = baseline.GetChoices(model.ElementId);

                // Only one choice: the steady-state scenario is left out, only the EPS one is
                // offered.
                Assert.Single(choices);
                Assert.Equal("EPS base", ((DictionaryEntryEx)choices[0]).Key);
                Assert.Equal(m_epsScenarioID, ((DictionaryEntryEx)choices[0]).Value);

                baseline.SetValue(model.ElementId, m_epsScenarioID);
                // Commit writes the edited baseline to the simulator record.
                model.Commit();
            }

            int simulatorID = OPCPublishingLibrary.GetCurrentSCADAConnectSimulatorID(Project.DomainDataSet);
            // Exactly one simulator record exists after the commit, holding the chosen EPS
            // scenario ID.
            Assert.Equal(1, Simulators.Count);
            Assert.Equal(m_epsScenarioID, Simulators.SupportElementField("SCADAConnectSimulator_BaselineScenario").GetValue(simulatorID));
        }

        [Fact]
        public void BaselineEditCommandIsOnlyEnabledWhileTheChosenScenarioStaysEps()
        {
            using (SCADAConnectSimulatorEditorModel model = NewEditorModel())
            {
                IDomainFieldDefinition baseline = (IDomainFieldDefinition)model.FieldDefinitionNamed("SCADAConnectSimulator_BaselineScenario");
                // The first extra edit command of the baseline field; disabled while no baseline
                // is set.
                CommandItem edit = (CommandItem)baseline.ExtraEditCommands[0];
                Assert.False(edit.Enabled);

                baseline.SetValue(model.ElementId, m_epsScenarioID);
                Assert.True(edit.Enabled);

                // Only the scenario's options change, not the editor model, yet the command must
                // turn disabled.
                TimeAnalysis.SetValue(m_epsOptionsID, (int)EpaNetEngine_TimeAnalysisTypeEnum.SteadyStateType);
                Assert.False(edit.Enabled);
            }
        }

        /// <summary>Deleting a scenario clears the baseline only when it is that scenario.</summary>
        [Fact]
        public void DeletingAScenarioClearsTheBaselineOnlyWhenItIsTheBaseline()
        {
            using (SCADAConnectSimulatorEditorModel model = NewEditorModel())
            {
                IDomainFieldDefinition baseline = (IDomainFieldDefinition)model.FieldDefinitionNamed("SCADAConnectSimulator_BaselineScenario");
                baseline.SetValue(model.ElementId, m_epsScenarioID);

                // Only a notification is sent, nothing is deleted; the deleted ID is not the
                // baseline, so the baseline stays.
                m_model.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.Deleted, m_steadyScenarioID);
                Assert.Equal(m_epsScenarioID, baseline.GetValue(model.ElementId));

                m_model.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.Deleted, m_epsScenarioID);
                // When the notified ID is the baseline, the value resets to 0.
                Assert.Equal(0, baseline.GetValue(model.ElementId));
            }
        }
    }
}
