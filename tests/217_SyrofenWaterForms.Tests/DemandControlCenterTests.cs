using System;
using System.IO;
using System.Linq;
using Moq;
using Moq.Protected;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.ProjectWiseFacade;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application.DemandControlCenter;
using Syrofen.Water.Forms.Forms.DemandControlCenter;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The demand control center's bulk assignment, as its form runs it: the junctions are picked
    /// (the pick assistant is made for their type), then a demand with a pattern is given to the
    /// picked junction and lands in its demand collection of the active demand alternative. Runs on
    /// the water model and application of DemandNodeEditorTests.
    /// </summary>
    public class DemandControlCenterTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-dcc-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly int m_junction;
        private readonly DemandWaterApplicationModel m_model;
        private readonly int m_pattern;

        public DemandControlCenterTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            m_junction = m_water.DataSet.IdahoJunctionElementManager.Add();
            m_water.DataSet.IdahoJunctionElementManager.Element(m_junction).Label = "J-1";
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new DemandWaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Control center network.wtg"));
            ISupportElementManager patterns = DataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
            m_pattern = patterns.Add();
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        private IDomainDataSet DataSet
        {
            get { return ((IDomainProject)m_model.ProjectManager.CurrentProject).DomainDataSet; }
        }

        /// <summary>
        /// The drawing's layout controller, which the control center asks for its feature manager.
        /// </summary>
        private LayoutControllerBase NewLayoutController()
        {
            Mock<LayoutControllerBase> layout = new Mock<LayoutControllerBase>(m_model, DemandWaterApplicationModel.SessionParentFormUIModel);
            layout.Protected().Setup<System.Collections.ArrayList>("NewDrawingTools").Returns(new System.Collections.ArrayList());
            layout.Object.FeatureManager = new Mock<Syrofen.Mapping.Support.IFeatureManager> { DefaultValue = DefaultValue.Mock }.Object;
            return layout.Object;
        }

        [Fact]
        public void ADemandGivenToAPickedJunctionLandsInItsDemandCollection()
        {
            DemandControlCenterFormModel formModel = new DemandControlCenterFormModel(m_model, NewLayoutController(), DemandWaterApplicationModel.SessionParentFormUIModel);

            formModel.NewMultiPickAssistWithQueriesFormModel((int)DomainElementType.IdahoJunctionElementManager);
            formModel.AddDemands(new Mock<IProgressIndicator>().Object, new HmIDCollection(new int[] { m_junction }), 0.02, m_pattern, 0, 0);

            IField demands = DataSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager).DomainElementField("DemandCollection", "Demand");
            ICollectionFieldListManager rows = (ICollectionFieldListManager)demands.GetValue(m_junction);
            Assert.Equal(1, rows.Count);
            Assert.Equal(m_pattern, rows.Field("DemandCollection_DemandPattern").GetValue(0));
            Assert.Equal(1, formModel.JunctionDemandControlCenterTableEditorModel.Count);
        }

        /// <summary>
        /// The control center's window (DemandControlCenterForm over its form model, as the product
        /// opens it) lists the demands made on the model's junctions: one row per demand, with its
        /// junction, flow and pattern.
        /// </summary>
        [Fact]
        public void TheWindowListsTheJunctionsDemands()
        {
            // Two demands on J-1: 0.02 cfs following the pattern and 0.01 cfs with none.
            IEditField demands = (IEditField)DataSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager).DomainElementField("DemandCollection", "Demand");
            ICollectionFieldListManager rows = (ICollectionFieldListManager)demands.GetValue(m_junction);
            foreach (double flow in new[] { 0.02, 0.01 })
            {
                int row = rows.Add();
                IUnitizedField baseFlow = (IUnitizedField)rows.Field("DemandCollection_BaseFlow");
                baseFlow.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                ((IEditField)baseFlow).SetValue(row, flow);
                if (flow > 0.015)
                    ((IEditField)rows.Field("DemandCollection_DemandPattern")).SetValue(row, m_pattern);
            }
            demands.SetValue(m_junction, rows);

            DemandControlCenterFormModel formModel = new DemandControlCenterFormModel(m_model, NewLayoutController(), DemandWaterApplicationModel.SessionParentFormUIModel);
            using (DemandControlCenterForm form = new DemandControlCenterForm(formModel))
            {
                form.Show();
                System.Windows.Forms.Application.DoEvents();

                FlexGridControl junctions = (FlexGridControl)form.Controls.Find("flexGridControlJunction", true)[0];
                ITableEditorModel listed = junctions.TableModel;
                Assert.Equal(2, listed.Count);
                // Each row names its junction.
                IPositioningFieldDefinition junctionColumn = (IPositioningFieldDefinition)((ElementEditorModelBase)listed).FieldDefinitionNamed("Label");
                Assert.Equal(new[] { "J-1", "J-1" }, new[] { 0, 1 }.Select(i => Convert.ToString(junctionColumn.GetValueAt(i))).ToArray());
                IPositioningFieldDefinition flowColumn = (IPositioningFieldDefinition)((ElementEditorModelBase)listed).FieldDefinitionNamed("DemandCollection_BaseFlow");
                double[] flows = new[] { 0, 1 }.Select(i => Convert.ToDouble(flowColumn.GetValueAt(i))).OrderBy(f => f).ToArray();
                Assert.Equal(new[] { 0.01, 0.02 }, flows.Select(f => Math.Round(f, 4)).ToArray());
                form.Close();
            }
        }

        /// <summary>
        /// For a product without surge tanks (the test water data set has none) the surge tank tab
        /// is taken out, so the customer tab moves up one place; choosing it still binds no grid
        /// and turns the toolbar off, as the customer tab has no table.
        /// </summary>
        [Fact]
        public void WithoutSurgeTanksTheCustomerTabStillHasNoTable()
        {
            DemandControlCenterFormModel formModel = new NoSurgeTankDemandControlCenterFormModel(m_model, NewLayoutController(), DemandWaterApplicationModel.SessionParentFormUIModel);
            using (DemandControlCenterForm form = new DemandControlCenterForm(formModel))
            {
                form.Show();
                System.Windows.Forms.Application.DoEvents();

                System.Windows.Forms.TabControl tabs = (System.Windows.Forms.TabControl)form.Controls.Find("tabControlDCC", true)[0];
                System.Windows.Forms.ToolBar toolBar = (System.Windows.Forms.ToolBar)form.Controls.Find("toolBarDCC", true)[0];
                // The surge tank grid left the window with its tab.
                FlexGridControl surgeTanks = (FlexGridControl)typeof(DemandControlCenterForm).GetField("flexGridControlSurgeTanks",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
                Assert.Equal(4, tabs.TabPages.Count);
                tabs.SelectedTab = tabs.TabPages["tabPageCustomer"];
                System.Windows.Forms.Application.DoEvents();

                Assert.False(toolBar.Enabled);
                Assert.Null(surgeTanks.TableModel);
                form.Close();
            }
        }
    }

    /// <summary>
    /// The demand control center's form model as a product derives it for a water model that has
    /// no surge tanks.
    /// </summary>
    internal sealed class NoSurgeTankDemandControlCenterFormModel : DemandControlCenterFormModel
    {
        public NoSurgeTankDemandControlCenterFormModel(IApplicationModel applicationModel, LayoutControllerBase layoutController, IParentFormUIModel parentFormUIModel)
            : base(applicationModel, layoutController, parentFormUIModel)
        {
        }

        public override bool SupportsElementType(DomainElementType elementType)
        {
            return elementType != DomainElementType.SurgeTank && base.SupportsElementType(elementType);
        }
    }
}
