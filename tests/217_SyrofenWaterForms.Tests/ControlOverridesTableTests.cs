/*
 * Builds a water project from a copy of the SCADA test model's database, sets its engine options'
 * base date and analysis start, and drives the control overrides table as the options grid would.
 * NewTable positions a calculation options editor model on the active scenario's options. It then
 * builds the table over that options element's control overrides collection and returns the
 * collection, so tests can read what Commit wrote. One test adds a row, sets its controlled
 * element and enabled flag, and checks the committed values. The other switches the simulation
 * mode to live first and checks the new row's start time against the clock.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.LicensingFacade;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The SCADA simulator's control overrides table (ControlOverridesCollectionTableModel) over the
    /// EPANET options' control overrides collection of a water project (189's ScadaWaterModel) whose
    /// analysis starts on 1 March 2024 at 10:00.
    /// </summary>
    public class ControlOverridesTableTests : IDisposable
    {
        /// <summary>
        /// A fixed analysis start that the constructor splits into the base date and the start
        /// time; the first test checks a new row against each part.
        /// </summary>
        private static readonly DateTime AnalysisStart = new DateTime(2024, 3, 1, 10, 0, 0);
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217co-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;

        public ControlOverridesTableTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            // The project must exist before the options are written, since Options and OptionsID
            // both read the current project.
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Overrides network.wtg"));

            ((IEditField)Options.CalculationOptionsField("EpaNetEngine_BaseDate")).SetValue(OptionsID, AnalysisStart.Date);
            ((IEditField)Options.CalculationOptionsField("EpaNetEngine_AnalysisStartTime")).SetValue(OptionsID, AnalysisStart);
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
            get { return (IDomainProject)m_model.ProjectManager.CurrentProject; }
        }

        private ICalculationOptionsManager Options
        {
            // The calculation options manager keyed "EpaNetEngine"; the same key picks the
            // scenario's options id below.
            get { return Project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine"); }
        }

        private int OptionsID
        {
            get
            {
                // The scenario active at the time of the call; every options write and read here
                // uses its options element.
                IScenario scenario = (IScenario)Project.ScenarioManager.Element(Project.ScenarioManager.ActiveScenarioID);
                return scenario.CalculationOptionsID("EpaNetEngine");
            }
        }

        /// <summary>The table as the simulator's options grid builds it, over the options' collection.</summary>
        private ControlOverridesCollectionTableModel NewTable(out ICollectionFieldListManager overrides)
        {
            NumericPresentationManager npm = Project.NumericPresentationManager;
            CalculationOptionsManagerEditorModel optionsModel = new CalculationOptionsManagerEditorModel("EpaNetEngine",
                (int)ModelingElementType.CalculationOptions, npm, m_model.ModelingElementEventChannel, Project.UndoManager, Project);
            // Points the editor model at the active scenario's options and sets its position to 0;
            // the assertion confirms it holds that element.
            optionsModel.UpdateElementID(OptionsID);
            optionsModel.Position = 0;
            Assert.Equal(OptionsID, optionsModel.ElementId);

            // The collection stored as the value of the options' ControlOverridesCollection field;
            // the table edits it, and the tests read it back through the out parameter.
            overrides = (ICollectionFieldListManager)Options.CalculationOptionsField("ControlOverridesCollection").GetValue(OptionsID);
            return new ControlOverridesCollectionTableModel(overrides, "ControlOverridesCollection", npm,
                new ControlOverridesCollectionArgs(m_model, null, optionsModel));
        }

        [Fact]
        public void AnOverrideAddedThroughTheTableStartsAtTheAnalysisStartAndCommitsItsPump()
        {
            // The id of a newly added element becomes the row's controlled element.
            int pump = Project.DomainDataSet.DomainElementManager(68).Add();
            ICollectionFieldListManager overrides;
            ControlOverridesCollectionTableModel table = NewTable(out overrides);

            // AddNew returns the new row's index, which is made current before its fields are set.
            int row = table.AddNew();
            table.Position = row;
            ((IDomainFieldDefinition)table.FieldDefinitionNamed("ControlOverridesCollection_ControlledElement")).SetValue(row, pump);
            ((IDomainFieldDefinition)table.FieldDefinitionNamed("ControlOverridesCollection_OverrideEnabled")).SetValue(row, true);
            // Values set on the row reach the collection only at Commit, so the checks follow it.
            table.Commit();

            Assert.Equal(1, overrides.Count);
            Assert.Equal(pump, Convert.ToInt32(overrides.Field("ControlOverridesCollection_ControlledElement").GetValue(0)));
            Assert.True(Convert.ToBoolean(overrides.Field("ControlOverridesCollection_OverrideEnabled").GetValue(0)));
            // Not a live mode: the row starts when the active scenario's analysis starts.
            Assert.Equal(AnalysisStart.Date, ((DateTime)overrides.Field("ControlOverridesCollection_StartDate").GetValue(0)).Date);
            // Each start field holds a DateTime of which only one part counts: the date for
            // StartDate and the time of day for StartTime.
            Assert.Equal(AnalysisStart.TimeOfDay, ((DateTime)overrides.Field("ControlOverridesCollection_StartTime").GetValue(0)).TimeOfDay);
            Guid identifier;
            // The row is given an identifier string that must parse as a Guid.
            Assert.True(Guid.TryParse((string)overrides.Field("ControlOverridesCollection_Identifier").GetValue(0), out identifier));
        }

        [Fact]
        public void InALiveModeANewOverrideStartsNow()
        {
            ((IEditField)Options.CalculationOptionsField("SCADASimulationMode")).SetValue(OptionsID, (int)SCADASimulationModeType.Live);
            // Live mode is written before the table is built and the row added.
            ICollectionFieldListManager overrides;
            ControlOverridesCollectionTableModel table = NewTable(out overrides);

            // A second of slack on either side of the clock covers the time between reading it and
            // adding the row.
            DateTime before = DateTime.Now.AddSeconds(-1);
            int row = table.AddNew();
            table.Commit();

            // The row index returned by AddNew is used as the collection index.
            DateTime start = (DateTime)overrides.Field("ControlOverridesCollection_StartTime").GetValue(row);
            Assert.InRange(start, before, DateTime.Now.AddSeconds(1));
        }
    }
}
