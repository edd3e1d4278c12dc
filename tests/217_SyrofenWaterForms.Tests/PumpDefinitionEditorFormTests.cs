using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.ProjectWiseFacade;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Forms.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Support.Actions;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The pump definition editor opened under Xvfb from WaterActionFactory on a water project
    /// (138's model, through the application model of WaterFactoriesTests that hands out the water
    /// factories): a definition made three-point in the editor's type box gets its shutoff, design
    /// and maximum operating points entered in the head table, and the chart draws the fitted
    /// curve through them.
    /// </summary>
    public class PumpDefinitionEditorFormTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-pumpform-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly FactoryWaterApplicationModel m_model;
        private readonly IDomainProject m_project;

        public PumpDefinitionEditorFormTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new FactoryWaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Pump definitions.wtg"));
            m_project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            // Pump heads show in feet through the pressure formatter, as in PumpDefinitionEditorModelTests;
            // the editor's other boxes and tables name product formatters that 190's test project
            // does not register (the product's own list is not in the tree).
            NumericPresentationManager formatters = m_project.NumericPresentationManager;
            formatters.AddFormatter(new NumericFormatter((int)StandardNumericFormatters.Pressure,
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure), Unit.Feet, "n", 2, Unit.Meters, Unit.Feet));
            AddFormatter(StandardNumericFormatters.CharacteristicHead, Unit.Feet, Unit.Meters);
            AddFormatter(StandardNumericFormatters.Efficiency, Unit.PercentPercent, Unit.PercentPercent);
            AddFormatter(StandardNumericFormatters.Percentage, Unit.PercentPercent, Unit.PercentPercent);
            foreach (StandardNumericFormatters number in new[] { StandardNumericFormatters.DecimalNumber00,
                StandardNumericFormatters.DecimalRatio })
                AddFormatter(number, Unit.UnitlessUnit, Unit.UnitlessUnit);
            if (formatters[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PowerFormatter)] == null)
                formatters.AddFormatter(StandardFormatters.PowerFormatter());
            if (formatters[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SmallCoefficient)] == null)
                formatters.AddFormatter(StandardFormatters.SmallCoefficient());
        }

        private void AddFormatter(StandardNumericFormatters kind, Unit us, Unit si)
        {
            NumericPresentationManager formatters = m_project.NumericPresentationManager;
            string name = NumericFormatterLibrary.GetNumericFormatterName(kind);
            if (formatters[name] == null)
                formatters.AddFormatter(new NumericFormatter((int)kind, name, us, "n", 2, si, us));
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

        private IQueryGraphicalApplicationState NewApplicationState()
        {
            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_model);
            state.Setup(s => s.QueryCurrentProject<IDomainProject>()).Returns(m_project);
            return state.Object;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Opens the editor on a new pump definition through WaterActionFactory, makes the
        /// definition three-point in its type box, as its combo commits it, types the given
        /// shutoff, design and maximum operating points (feet and cfs; a null flow is a cell left
        /// empty) into the head table and leaves the last row (a click back on the first, which
        /// ends its edit); then hands the chart and the chart's message label to look at, and
        /// closes the editor.
        /// </summary>
        private void EnterThreePoints(double?[] flows, double[] heads, Action<LineChartControl, Label> look)
        {
            ISupportElementManager definitions = m_project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
            int id = definitions.Add();
            definitions.Element(id).Label = "PMP-DEF-1";
            Exception failure = null;
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                PumpDefinitionEditorForm form = System.Windows.Forms.Application.OpenForms.OfType<PumpDefinitionEditorForm>().FirstOrDefault();
                if (form == null || !form.Visible || !form.IsHandleCreated)
                    return;
                System.Windows.Forms.Application.Idle -= idle;
                form.BeginInvoke(new MethodInvoker(() =>
                {
                    try
                    {
                        FieldDefinitionControl type = Find<FieldDefinitionControl>(form, "fieldDefinitionControlPumpDefinitionType");
                        type.FieldDefinition.Value = PumpDefinitionTypeEnum.StandardType;
                        typeof(PumpDefinitionEditorForm).GetMethod("fieldDefinitionControlPumpDefinitionType_ComboSelectionCommitted", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(form, new object[] { type, null });

                        FlexGridControl table = Find<FlexGridControl>(form, "flexGridControlStandard");
                        Assert.True(table.Visible);
                        ITableEditorModel rows = table.TableModel;
                        for (int row = 0; row < 3; row++)
                        {
                            rows.Position = row;
                            if (flows[row].HasValue)
                                ((ColumnDefinition)rows.ColumnDefinitions[0]).SetValueAt(row, flows[row].Value);
                            ((ColumnDefinition)rows.ColumnDefinitions[1]).SetValueAt(row, heads[row]);
                        }
                        rows.Position = 0;

                        look(Find<LineChartControl>(form, "lineChartControlPumpCurve"), Find<Label>(form, "labelNoResults"));
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    finally
                    {
                        form.Close();
                    }
                }));
            };
            System.Windows.Forms.Application.Idle += idle;
            // An error in the window's handlers ends the dialog and the test with it.
            System.Threading.ThreadExceptionEventHandler error = (s2, e2) =>
            {
                failure = failure ?? e2.Exception;
                foreach (Form f in System.Windows.Forms.Application.OpenForms.OfType<PumpDefinitionEditorForm>().ToArray())
                    f.BeginInvoke(new MethodInvoker(f.Close));
            };
            System.Windows.Forms.Application.ThreadException += error;
            try
            {
                new WaterActionFactory(NewApplicationState()).GetOpenPumpDefinitionEditorAction(id).Execute();
            }
            finally
            {
                System.Windows.Forms.Application.ThreadException -= error;
                System.Windows.Forms.Application.Idle -= idle;
            }
            if (failure != null)
                throw new Exception("The editor failed", failure);
        }

        [Fact]
        public void AThreePointCurveEnteredInTheEditorIsDrawnInItsChart()
        {
            double[][] drawn = null;
            EnterThreePoints(new double?[] { 0.0, 2.0, 4.0 }, new[] { 100.0, 80.0, 40.0 }, (chart, message) =>
            {
                Steema.TeeChart.Styles.Series curve = chart.Chart.Series[0];
                drawn = new[] { curve.XValues.ToArray(), curve.YValues.ToArray() };
            });

            Assert.NotNull(drawn);
            // The fitted curve H = 100 - (20/3) Q^log2(3), drawn from the shutoff head down to no head.
            Assert.True(drawn[0].Length > 3);
            for (int i = 0; i < drawn[0].Length; i++)
                Assert.Equal(100.0 - 20.0 / 3.0 * Math.Pow(drawn[0][i], Math.Log(3.0, 2.0)), drawn[1][i], 3);
            Assert.Equal(0.0, drawn[0].Min(), 6);
            Assert.Equal(100.0, drawn[1].Max(), 3);
            Assert.Equal(0.0, drawn[1].Min(), 2);
        }

        [Fact]
        public void ADesignFlowLeftEmptyDrawsNoCurveAndSaysWhy()
        {
            int series = -1;
            string said = null;
            EnterThreePoints(new double?[] { 0.0, null, 4.0 }, new[] { 100.0, 80.0, 40.0 }, (chart, message) =>
            {
                series = chart.Chart.Series.Count;
                said = message.Text;
            });

            Assert.Equal(0, series);
            Assert.Equal("No pump curve can be computed from this pump definition's points.", said);
        }

        /// <summary>
        /// A definition made three-point shows the three-point head panel only: the constant power
        /// panel, which shares its place on the Head tab, is hidden.
        /// </summary>
        [Fact]
        public void AThreePointDefinitionHidesTheConstantPowerPanel()
        {
            bool? constantPowerShown = null, threePointShown = null;
            EnterThreePoints(new double?[] { 0.0, 2.0, 4.0 }, new[] { 100.0, 80.0, 40.0 }, (chart, message) =>
            {
                Form form = chart.FindForm();
                constantPowerShown = Find<Panel>(form, "panelConstantPower").Visible;
                threePointShown = Find<Panel>(form, "panelStandard").Visible;
            });

            Assert.True(threePointShown);
            Assert.False(constantPowerShown);
        }
    }
}
