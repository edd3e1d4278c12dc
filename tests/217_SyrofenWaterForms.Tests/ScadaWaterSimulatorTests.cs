using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.LicensingFacade;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Library;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Forms.SCADA;
using Syrofen.Water.Forms.Support.Actions.Tools;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The water SCADA simulator (SCADAWaterSimulatorForm, which OpenSCADASimulatorAction opens for the
    /// water products) over a water project (189's ScadaWaterModel) whose EPANET options hold a control
    /// override on a pump and a daily demand adjustment: the simulator's tree lists its six kinds of
    /// SCADA items with the override and the adjustment under theirs. Under X (Xvfb).
    /// </summary>
    public class ScadaWaterSimulatorTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217fac-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly FactoryWaterApplicationModel m_model;

        public ScadaWaterSimulatorTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new FactoryWaterApplicationModel(m_directory, m_window);
            // A water product other than the plain water one: the action opens the water simulator.
            ((ApplicationDescriptionBase)m_model.Description).ProductId = ProductId.Bentley_WaterGEMS;
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Simulator.wtg"));
        }

        public void Dispose()
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f != m_window).ToArray())
                form.Close();
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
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
            get { return Project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine"); }
        }

        private int OptionsID
        {
            get
            {
                IScenario scenario = (IScenario)Project.ScenarioManager.Element(Project.ScenarioManager.ActiveScenarioID);
                return scenario.CalculationOptionsID("EpaNetEngine");
            }
        }

        /// <summary>Adds a row to one of the options' collections, with the given values, and stores it.</summary>
        private void AddOptionsRow(string collection, IDictionary<string, object> values)
        {
            IEditField field = (IEditField)Options.CalculationOptionsField(collection);
            ICollectionFieldListManager rows = (ICollectionFieldListManager)field.GetValue(OptionsID);
            int row = rows.Add();
            foreach (KeyValuePair<string, object> value in values)
                ((IEditField)rows.Field(value.Key)).SetValue(row, value.Value);
            field.SetValue(OptionsID, rows);
        }

        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in AllNodes(node.Nodes))
                    yield return child;
            }
        }

        [Fact]
        public void OpenSCADASimulatorActionShowsTheWaterSimulatorWhoseTreeListsTheOptionsSCADAItems()
        {
            int pump = Project.DomainDataSet.DomainElementManager(68).Add();
            ((IEditField)Project.DomainDataSet.DomainElementManager(68).DomainElementField("Label")).SetValue(pump, "PMP-7");
            AddOptionsRow("ControlOverridesCollection", new Dictionary<string, object>
            {
                { "ControlOverridesCollection_ControlledElement", pump },
                { "ControlOverridesCollection_OverrideEnabled", true },
                { "ControlOverridesCollection_Identifier", Guid.NewGuid().ToString() },
            });
            AddOptionsRow("SCADANormalDemandAdjustmentsCollection", new Dictionary<string, object>
            {
                { "SCADANormalDemandOperation", 2 },
                { "SCADANormalDemandAdjustmentsCollection_NormalDemandAdjustmentValue", 1.5 },
                { "SCADANormalDemandAdjustmentsCollection_Identifier", Guid.NewGuid().ToString() },
            });

            // The simulator's baseline is the active scenario, an extended period one.
            ((IEditField)Options.CalculationOptionsField("TimeAnalysisType")).SetValue(OptionsID, 1);
            int simulator = OPCPublishingLibrary.GetCurrentSCADAConnectSimulatorID(Project.DomainDataSet);
            ((IEditField)Project.DomainDataSet.SupportElementManager(261).SupportElementField("SCADAConnectSimulator_BaselineScenario"))
                .SetValue(simulator, Project.ScenarioManager.ActiveScenarioID);

            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_model);
            state.Setup(s => s.QueryCurrentProject<IProject>()).Returns(Project);
            Exception loadError = null;
            System.Threading.ThreadExceptionEventHandler onError = (sender, e) => loadError = e.Exception;
            System.Windows.Forms.Application.ThreadException += onError;
            try
            {
                Assert.True(new OpenSCADASimulatorAction(state.Object).Execute(), "the action did not run");
                System.Windows.Forms.Application.DoEvents();
            }
            finally
            {
                System.Windows.Forms.Application.ThreadException -= onError;
            }
            Assert.True(loadError == null, loadError == null ? "" : loadError.ToString());

            SCADAWaterSimulatorForm form = System.Windows.Forms.Application.OpenForms.OfType<SCADAWaterSimulatorForm>().FirstOrDefault();
            Assert.NotNull(form);
            Assert.True(form.Visible, "the simulator is not shown");
            TreeView tree = AllControls(form).OfType<TreeView>().First();

            Assert.True(tree.Nodes.Count == 6, string.Join(";", AllControls(form).OfType<TreeView>().Select(t => t.Name + "/" + t.Parent.Name + "/" + t.Parent.GetType().Name + ":" + t.Nodes.Count)) + " | " + string.Join(";", AllControls(form).OfType<Syrofen.Framework.Windows.Forms.Components.TreeViewControl>().Select(t => t.Name + "=" + (t.TreeModel == null ? "null" : t.TreeModel.GetRootTreeNodeModels().Length.ToString()))));
            string[] labels = AllNodes(tree.Nodes).Select(n => n.Text).ToArray();
            Assert.Contains(labels, l => l.Contains("PMP-7"));
            TreeNode adjustments = tree.Nodes[0];
            Assert.Single(adjustments.Nodes.Cast<TreeNode>());
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }
    }
}
