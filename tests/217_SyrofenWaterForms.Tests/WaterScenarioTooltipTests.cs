/*
 * Checks the tooltip that the water drawing view's scenario list gives a scenario. The constructor
 * copies the test water database in as the prototype, builds the application model, attaches the
 * scenario collection to its project manager and scenario event channel, and only then creates the
 * project. The test sets the active scenario's calculation type and time analysis type, loads the
 * collection, and compares the active scenario's tooltip with its label plus those two types.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Drawing;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The drawing view's scenario list as WaterGLDrawingControlModel makes it (on the project
    /// manager and the scenario event channel of the water application model, 190's test model on
    /// 138's water model): each scenario shows its label and its EpaNetEngine calculation options in
    /// its tooltip.
    /// </summary>
    public class WaterScenarioTooltipTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217st-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;
        /// <summary>
        /// Built from the application model's project manager and scenario event channel before the
        /// project exists; Load fills it later.
        /// </summary>
        private readonly WaterAvailableScenarioCollection m_scenarios;

        public WaterScenarioTooltipTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            // The engine's CalculationType option is declared in 138's water schema.
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_scenarios = new WaterAvailableScenarioCollection(m_model.ProjectManager, m_model.ScenarioEventChannel);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "ScenarioTooltip.wtg"));
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            // Deleted only after the project is stopped and the test model disposed, since the
            // project's files sit in this folder.
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void AScenarioTooltipGivesItsLabelAndCalculationType()
        {
            IDomainDataSet dataSet = ((IDomainProject)m_model.ProjectManager.CurrentProject).DomainDataSet;
            IScenario active = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            // The options record to edit is the one the active scenario uses for EpaNetEngine.
            int options = active.CalculationOptionsID("EpaNetEngine");
            ICalculationOptionsManager engine = dataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
            ((IEditField)engine.CalculationOptionsField("CalculationType")).SetValue(options, (int)EpaNetEngine_CalculationTypeEnum.AgeAnalysisType);
            ((IEditField)engine.CalculationOptionsField("TimeAnalysisType")).SetValue(options, (int)EpaNetEngine_TimeAnalysisTypeEnum.SteadyStateType);

            // Loaded after both options are written, so the tooltip is built from the new values.
            m_scenarios.Load();
            IAvailableScenario scenario = m_scenarios[m_scenarios.ActiveScenarioIndex];
            // Age analysis with a steady state time analysis gives the suffix " (Age, steady
            // state)" after the scenario's label.
            Assert.Equal(scenario.Label + " (Age, steady state)", scenario.Tooltip);
        }
    }
}
