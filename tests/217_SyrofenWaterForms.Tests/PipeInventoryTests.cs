using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.ProjectWiseFacade;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Water.Forms.Forms.Components;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The pipe and lateral inventory opened under Xvfb on a water model with two active pipes of
    /// their own material and diameter and user-defined lengths: its pipe grid lists one row per
    /// diameter and the all-diameters row, and the calculator behind it sums each pipe's unified
    /// length (138's field manager, under the pipe type) in its diameter's row and material's
    /// column. Nothing in WaterActionFactory opens the inventory (204's report section factory
    /// makes its form model), so the form is opened on its water form model as 204's action does.
    /// </summary>
    public class PipeInventoryTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-pipeinventory-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly DemandWaterApplicationModel m_model;

        public PipeInventoryTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            AddPipe("P-1", "PVC", 0.2, 100.0);
            AddPipe("P-2", "Ductile Iron", 0.3, 50.0);
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new DemandWaterApplicationModel(m_directory, m_window);
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Pipe inventory.wtg"));
        }

        private void AddPipe(string label, string material, double diameterMeters, double lengthMeters)
        {
            IDomainElementManager pipes = m_water.DataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager);
            int pipe = pipes.Add();
            pipes.Element(pipe).Label = label;
            ((IEditField)pipes.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(pipe, true);
            ((IEditField)pipes.DomainElementField("Physical_PipeMaterial", "Physical")).SetValue(pipe, material);
            IUnitizedField diameter = (IUnitizedField)pipes.DomainElementField("Physical_PipeDiameter", "Physical");
            diameter.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            ((IEditField)diameter).SetValue(pipe, diameterMeters);
            ((IEditField)pipes.DomainElementField("Physical_IsUserDefinedLength", "Physical")).SetValue(pipe, true);
            IUnitizedField length = (IUnitizedField)pipes.DomainElementField("Physical_UserDefinedLength", "Physical");
            length.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            ((IEditField)length).SetValue(pipe, lengthMeters);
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

        [Fact]
        public void TheInventoryListsEachDiameterAndSumsEachPipesLengthUnderItsMaterial()
        {
            // The formatters the table shows diameters, lengths and volumes with (138's schema names
            // them on the pipe diameter, user-defined length and tank inactive volume), as the
            // product's unit settings give them.
            NumericPresentationManager formatters = m_model.ProjectManager.CurrentProject.NumericPresentationManager;
            formatters.AddFormatter(new NumericFormatter((int)StandardNumericFormatters.Diameter, "diameter", Unit.Inches, "n", 1));
            formatters.AddFormatter(new NumericFormatter((int)StandardNumericFormatters.Length, "length", Unit.Meters, "n", 1));
            formatters.AddFormatter(new NumericFormatter((int)StandardNumericFormatters.TankVolume, "volume", Unit.CubicMeters, "n", 1));

            WaterPipeInventoryFormModel formModel = new WaterPipeInventoryFormModel(m_model);
            PipeInventoryForm form = new PipeInventoryForm(formModel);
            form.Show();
            System.Windows.Forms.Application.DoEvents();

            FlexGridControl grid = (FlexGridControl)form.Controls.Find("flexGridControlPipeInventory", true)[0];
            PipeInventoryTableEditorModel table = formModel.PipeInventoryTableEditorModel;
            Assert.Same(table, grid.TableModel);
            // Two diameters and the all-diameters row.
            Assert.Equal(3, table.Count);
            Assert.Equal(new[] { "PVC", "Ductile Iron" }, table.Materials.Cast<string>().ToArray());
            double[,] lengths = table.TotalLengths;
            // 0.2 m (7.87 in) comes before 0.3 m (11.81 in); the lengths are in metres.
            Assert.Equal(100.0, lengths[0, 0], 6);
            Assert.Equal(0.0, lengths[0, 1], 6);
            Assert.Equal(0.0, lengths[1, 0], 6);
            Assert.Equal(50.0, lengths[1, 1], 6);
            form.Close();
        }
    }
}
