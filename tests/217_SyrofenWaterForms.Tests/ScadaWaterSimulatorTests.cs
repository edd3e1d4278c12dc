using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.LicensingFacade;
using Syrofen.Mapping.Support;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Library;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms;
using Syrofen.Water.Forms.Forms.SCADA;
using Syrofen.Water.Forms.Support.Actions.Tools;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The water SCADA simulator (SCADAWaterSimulatorForm, which OpenSCADASimulatorAction opens for the
    /// water products) over a water project (189's ScadaWaterModel) whose EPANET options hold a control
    /// override on a pump and a daily demand adjustment: the simulator's tree lists its six kinds of
    /// SCADA items with the override and the adjustment under theirs. Under X (Xvfb). The options
    /// grid the tree reads builds the shutdown, pipe break and power outage collections, which 138's
    /// water schema gets with 136's nested options collections (helper p136col): the test needs them.
    /// </summary>
    public class ScadaWaterSimulatorTests : IDisposable
    {
        private readonly GraphicalWaterSession m_session = new GraphicalWaterSession();

        public ScadaWaterSimulatorTests()
        {
            // A water product other than the plain water one: the action opens the water simulator.
            ((ApplicationDescriptionBase)m_session.Model.Description).ProductId = ProductId.Bentley_WaterGEMS;
            m_session.Open("Simulator.wtg");
        }

        public void Dispose()
        {
            m_session.Dispose();
        }

        private IDomainProject Project
        {
            get { return (IDomainProject)m_session.Model.ProjectManager.CurrentProject; }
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

            // The simulator's baseline is the active scenario, an extended period one run on historical data.
            ((IEditField)Options.CalculationOptionsField("TimeAnalysisType")).SetValue(OptionsID, 1);
            ((IEditField)Options.CalculationOptionsField("SCADASimulationMode")).SetValue(OptionsID, (int)SCADASimulationModeType.Historical);
            ((IEditField)Options.CalculationOptionsField("EpaNetEngine_BaseDate")).SetValue(OptionsID, new DateTime(2024, 3, 1));
            ((IEditField)Options.CalculationOptionsField("EpaNetEngine_AnalysisStartTime")).SetValue(OptionsID, new DateTime(2024, 3, 1, 10, 0, 0));
            int simulator = OPCPublishingLibrary.GetCurrentSCADAConnectSimulatorID(Project.DomainDataSet);
            ((IEditField)Project.DomainDataSet.SupportElementManager(261).SupportElementField("SCADAConnectSimulator_BaselineScenario"))
                .SetValue(simulator, Project.ScenarioManager.ActiveScenarioID);

            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_session.Model);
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

            // Daily demand adjustments, control overrides, pipe breaks, fires, shutdowns, power outages.
            Assert.Equal(6, tree.Nodes.Count);
            Assert.Single(tree.Nodes[0].Nodes.Cast<TreeNode>());
            TreeNode overrides = Assert.Single(tree.Nodes[1].Nodes.Cast<TreeNode>());
            Assert.StartsWith("PMP-7: ", overrides.Text);
            Assert.All(tree.Nodes.Cast<TreeNode>().Skip(2), n => Assert.Empty(n.Nodes));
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
