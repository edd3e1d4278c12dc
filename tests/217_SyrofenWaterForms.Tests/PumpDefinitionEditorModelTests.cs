/*
 * Tests the pump definition editor model, its graph model and the inertia calculator against a
 * water project built from a copy of the ScadaWaterModel database. The constructor copies the
 * closed database file into a fresh directory under WaterDatabaseFile.PrototypeName, hands that
 * directory to a WaterApplicationModel, creates a project and registers a pressure formatter in
 * feet. Tests add a definition through NewDefinition, open an editor model selected on it through
 * NewEditorModel, and read table cells back through ValueAt. Dispose releases the project, window
 * and model before it deletes the directory.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Forms.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The pump definition editor's model (PumpDefinitionListViewEditorModel, which the editor's
    /// list view takes from the water editor model factory) on a pump definition of a water
    /// project (138's model, opened by the water application model as the SCADA test does): the
    /// design-point table of the definition's type shows its curve's rows, and a design-point
    /// definition's table locks the shutoff and maximum operating rows it computes, and the graph
    /// the editor draws fits a three-point definition's curve through its points.
    /// </summary>
    public class PumpDefinitionEditorModelTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix gives each test instance its own directory and database copy, so
        /// repeated runs never meet a leftover file and Dispose can delete the whole tree.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217d-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;
        private readonly IDomainProject m_project;
        /// <summary>
        /// The pump definition support element manager; every helper adds and edits definitions
        /// through it by integer id.
        /// </summary>
        private readonly ISupportElementManager m_definitions;

        public PumpDefinitionEditorModelTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            // The model's source is closed before its file is copied, and only the copy is opened
            // by the application model.
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "PumpDefinitions.wtg"));
            m_project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            m_definitions = m_project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
            // The water product shows pump heads in feet of head through its pressure formatter
            // (the SCADA tests' water project shows pressures in psi).
            m_project.NumericPresentationManager.AddFormatter(new NumericFormatter((int)StandardNumericFormatters.Pressure,
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure), Unit.Feet, "n", 2, Unit.Meters, Unit.Feet));
        }

        /// <summary>
        /// The order matters: the project is stopped and the window and model are released before
        /// the directory is deleted, since files still open inside it could block the recursive
        /// delete.
        /// </summary>
        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        /// <summary>
        /// Sets the type first, then writes each value in a stated working unit, heads in feet and
        /// flows in cubic feet per second. For example, StandardType with 100, 2, 80, 4, 40 gives
        /// the points (0, 100), (2, 80) and (4, 40); no shutoff flow is written, and the tables
        /// show it as zero.
        /// </summary>
        private int NewDefinition(PumpDefinitionTypeEnum type, double shutoffHead, double designFlow, double designHead, double maxFlow, double maxHead)
        {
            int id = m_definitions.Add();
            ((IEditField)m_definitions.SupportElementField("PumpDefinitionType")).SetValue(id, (int)type);
            SetValue(id, "ShutoffHead", UnitConversionManager.UnitIndex.Feet, shutoffHead);
            SetValue(id, "DesignDischarge", UnitConversionManager.UnitIndex.CubicFeetPerSecond, designFlow);
            SetValue(id, "DesignHead", UnitConversionManager.UnitIndex.Feet, designHead);
            SetValue(id, "MaxOperatingDischarge", UnitConversionManager.UnitIndex.CubicFeetPerSecond, maxFlow);
            SetValue(id, "MaxOperatingHead", UnitConversionManager.UnitIndex.Feet, maxHead);
            return id;
        }

        /// <summary>
        /// The working unit is set before the write, so the value is taken in that unit rather than
        /// whatever unit the field held before.
        /// </summary>
        private void SetValue(int id, string name, UnitConversionManager.UnitIndex unit, double value)
        {
            IUnitizedField field = (IUnitizedField)m_definitions.SupportElementField(name);
            field.WorkingUnitIndex = unit;
            ((IEditField)field).SetValue(id, value);
        }

        /// <summary>
        /// Builds the editor model from the definitions manager and the project's formatters, event
        /// channel and undo manager, passing null as the last argument. It then selects the given
        /// id so its tables and graph read that definition. Callers dispose it through using.
        /// </summary>
        private PumpDefinitionListViewEditorModel NewEditorModel(int id)
        {
            IProject project = m_project;
            PumpDefinitionListViewEditorModel model = new PumpDefinitionListViewEditorModel(m_definitions, project.NumericPresentationManager,
                m_model.SupportElementEventChannel, project.UndoManager, m_project, m_model, null);
            model.SelectPosition(id);
            return model;
        }

        private static double ValueAt(ITableEditorModel table, int column, int row)
        {
            return Convert.ToDouble(((ColumnDefinition)table.ColumnDefinitions[column]).GetValueAt(row));
        }

        /// <summary>
        /// The three rows read back in the units they were written in (cfs and feet), to two
        /// decimals.
        /// </summary>
        [Fact]
        public void ThreePointCurveRowsReadBackInItsTable()
        {
            int id = NewDefinition(PumpDefinitionTypeEnum.StandardType, 100.0, 2.0, 80.0, 4.0, 40.0);

            using (PumpDefinitionListViewEditorModel model = NewEditorModel(id))
            {
                PumpDesignPointTableEditorModel table = model.StandardTableModel;
                table.Refresh();

                Assert.Equal(3, table.Count);
                double[] flows = { 0.0, 2.0, 4.0 };
                double[] heads = { 100.0, 80.0, 40.0 };
                for (int row = 0; row < 3; row++)
                {
                    Assert.Equal(flows[row], ValueAt(table, 0, row), 2);
                    Assert.Equal(heads[row], ValueAt(table, 1, row), 2);
                }
            }
        }

        [Fact]
        public void DesignPointTableLocksTheRowsItComputes()
        {
            // Only the design point (2 cfs, 90 ft) carries data; the other flows and heads are
            // left at zero.
            int id = NewDefinition(PumpDefinitionTypeEnum.DesignPointType, 0.0, 2.0, 90.0, 0.0, 0.0);

            using (PumpDefinitionListViewEditorModel model = NewEditorModel(id))
            {
                ColumnDefinition designHead = (ColumnDefinition)model.DesignPointTableModel.ColumnDefinitions[1];
                ColumnDefinition standardHead = (ColumnDefinition)model.StandardTableModel.ColumnDefinitions[1];

                // One design point: the shutoff and maximum operating points are computed from it.
                Assert.True(designHead.GetReadOnlyAt(0));
                // Row 1 is the design row and the only one left editable; rows 0 and 2 are shutoff
                // and maximum operating.
                Assert.False(designHead.GetReadOnlyAt(1));
                Assert.True(designHead.GetReadOnlyAt(2));
                // Three points: each is entered.
                Assert.False(standardHead.GetReadOnlyAt(0));
                Assert.False(standardHead.GetReadOnlyAt(2));
            }
        }

        [Fact]
        public void DesignPointTableComputesTheShutoffHeadInItsOwnUnit()
        {
            int id = NewDefinition(PumpDefinitionTypeEnum.DesignPointType, 0.0, 2.0, 90.0, 0.0, 0.0);

            using (PumpDefinitionListViewEditorModel model = NewEditorModel(id))
            {
                PumpDesignPointTableEditorModel table = model.DesignPointTableModel;
                // The table is refreshed before the field's unit changes. The expected 120 is 90
                // ft × 4/3, so the value in the table must stay in feet when DesignHead's working
                // unit becomes meters.
                table.Refresh();
                // The design head is shown elsewhere in meters.
                ((IUnitizedField)m_definitions.SupportElementField("DesignHead")).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;

                // The shutoff head is a third above the design head: 120 ft.
                Assert.Equal(120.0, ValueAt(table, 1, 0), 2);
            }
        }

        [Fact]
        public void ThreePointCurveGraphFitsItsPoints()
        {
            int id = NewDefinition(PumpDefinitionTypeEnum.StandardType, 100.0, 2.0, 80.0, 4.0, 40.0);

            using (PumpDefinitionListViewEditorModel model = NewEditorModel(id))
            {
                PumpDefinitionGraphModel graph = model.NewPumpDefinitionGraphModel(false);

                // H = a - b Q^c through (0, 100), (2, 80) and (4, 40): b 2^c = 20 and b 4^c = 60.
                Assert.True(graph.Compute(id));
                // The existing equations solve as follows: dividing b 4^c = 60 by b 2^c = 20 gives
                // 2^c = 3, so c = log2 3 ≈ 1.585 and b = 20/3 ≈ 6.667. The point at zero flow
                // gives a = 100.
                Assert.Equal(100.0, graph.CoefficientA(id), 4);
                Assert.Equal(Math.Log(3.0, 2.0), graph.CoefficientC(id), 4);
                Assert.Equal(20.0 / 3.0, graph.CoefficientB(id), 4);
            }
        }

        [Fact]
        public void AGraphOfADefinitionTypeWithNoCurveIsRefusedEachTime()
        {
            // The graph model is built directly rather than through the editor model, and the
            // definition is given a type the graph has no curve for.
            int id = NewDefinition(PumpDefinitionTypeEnum.VolumeFlow, 100.0, 2.0, 80.0, 4.0, 40.0);
            PumpDefinitionGraphModel graph = new PumpDefinitionGraphModel(m_definitions, m_project.NumericPresentationManager, false);

            // The second call checks that a refused computation leaves nothing behind that would
            // let a repeat succeed.
            Assert.False(graph.Compute(id));
            Assert.False(graph.Compute(id));
        }

        [Fact]
        public void InertiaCalculatorRefusesAZeroSpeed()
        {
            // The form is shown before any value is set. Inputs are written through the single
            // element editor model's binding field definitions, which ValidateInput and
            // CalculatePumpAndMotorInertia then read.
            PumpAndMotorInertiaCalculatorElement element = new PumpAndMotorInertiaCalculatorElement();
            PumpAndMotorInertiaCalculatorFormModel formModel = new PumpAndMotorInertiaCalculatorFormModel(m_model, m_project, element);
            using (PumpAndMotorInertiaCalculatorForm form = new PumpAndMotorInertiaCalculatorForm(formModel))
            {
                form.Show();
                ((IBindingFieldDefinition)formModel.PumpAndMotorInertiaCalculatorSingleElementEditorModel.FieldDefinitionNamed("BrakeHorsepowerAtBEP")).Value = 100.0;
                PumpAndMotorInertiaCalculatorFormModel.ErrorCode[] errors;

                // With brake horsepower set but no rotational speed, validation fails and reports
                // exactly one error, BadRotationalSpeed.
                Assert.False(formModel.ValidateInput(out errors));
                Assert.Equal(new[] { PumpAndMotorInertiaCalculatorFormModel.ErrorCode.BadRotationalSpeed }, errors);

                ((IBindingFieldDefinition)formModel.PumpAndMotorInertiaCalculatorSingleElementEditorModel.FieldDefinitionNamed("RotationalSpeed")).Value = 10.0;
                Assert.True(formModel.ValidateInput(out errors));
                // With 100 brake horsepower and a speed of 10, the expected inertia is written as
                // the sum of its two power terms and compared to six decimals.
                Assert.Equal(1.5E7 * Math.Pow(0.1, 0.9556) + 118 * Math.Pow(10.0, 1.48), formModel.CalculatePumpAndMotorInertia(), 6);
                form.Close();
                // DoEvents lets the close messages be handled before the using block disposes the
                // form.
                System.Windows.Forms.Application.DoEvents();
            }
        }
    }
}
