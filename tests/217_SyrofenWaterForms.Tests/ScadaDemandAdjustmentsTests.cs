/*
 * Builds a water project from a copy of the SCADA test model's database, then edits the daily
 * demand adjustments collection of the active scenario's EpaNetEngine calculation options through
 * a table editor model, and reads the stored collection back to check it. The constructor's order
 * matters: the connection type is set, the SCADA model is built and its database file closed and
 * copied into a per-test temp folder, and only then are the application model and project created
 * over that folder. Dispose undoes these steps in roughly reverse order.
 */
using System;
using System.IO;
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
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The SCADA simulator's daily demand adjustments table (SCADADemandAdjustmentsCollectionTableEditorModel,
    /// the grid under the simulator's daily demand adjustments node) on the calculation options of a
    /// water project: two adjustments entered row by row, the first moved down, are written back to
    /// the options in their new order, each with its own identifier and order index.
    /// </summary>
    public class ScadaDemandAdjustmentsTests : IDisposable
    {
        /// <summary>
        /// The collection's field name; the value, order-index and identifier fields are addressed
        /// by appending suffixes to it, so renaming it changes every field lookup below.
        /// </summary>
        private const string Collection = "SCADANormalDemandAdjustmentsCollection";
        /// <summary>
        /// A fresh folder per test instance, named with a 32-hex-digit GUID (format "N", no
        /// hyphens), so repeated or parallel runs never share files; Dispose deletes it
        /// recursively.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217hl-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;

        public ScadaDemandAdjustmentsTests()
        {
            // Paired with RevertAssert, which Dispose calls as its very last step.
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            // Set before either model is constructed, so it is already in effect when both of them
            // are built.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            // The file name is read while the source is still open, then the source is closed
            // before the file is copied.
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            // The application model is built over the folder that now holds the copied database
            // under its prototype name.
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Adjustments.wtg"));
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            // The project is stopped before the window closes and before the SCADA model and
            // folder it depends on go away.
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void AdjustmentsEnteredAndMovedDownAreSavedInTheirNewOrder()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            IDomainDataSet dataSet = project.DomainDataSet;
            // Options ID of the active scenario's EpaNetEngine options; the adjustments field is
            // read and written by this ID.
            int optionsID = ((IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID)).CalculationOptionsID("EpaNetEngine");
            IEditField adjustments = (IEditField)dataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").ModelingElementField(Collection);
            NumericPresentationManager formatters = project.NumericPresentationManager;
            // The formatters the table shows its values with, as the product's unit settings give them.
            if (formatters["flow"] == null)
                formatters.AddFormatter(new NumericFormatter((int)StandardNumericFormatters.Flow, "flow", Unit.CFS, "n", 3));
            if (formatters["genericdecimal3"] == null)
                formatters.AddFormatter(new NumericFormatter((int)StandardNumericFormatters.GenericDecimal3, "genericdecimal3", Unit.CFS, "n", 3));

            // The table edits the collection currently stored for these options; the using block
            // disposes it only after the result has been written back.
            using (SCADADemandAdjustmentsCollectionTableEditorModel table = new SCADADemandAdjustmentsCollectionTableEditorModel(
                (ICollectionFieldListManager)adjustments.GetValue(optionsID), Collection, formatters, project))
            {
                // AddNew returns the new row's key, which is used both for SetValue and later as
                // the table Position.
                int multiply = table.AddNew();
                ((IDomainFieldDefinition)table.FieldDefinitionNamed("SCADANormalDemandOperation")).SetValue(multiply, 2);
                ((IDomainFieldDefinition)table.FieldDefinitionNamed(Collection + "_NormalDemandAdjustmentValue")).SetValue(multiply, 1.2);
                int add = table.AddNew();
                ((IDomainFieldDefinition)table.FieldDefinitionNamed("SCADANormalDemandOperation")).SetValue(add, 0);
                ((IDomainFieldDefinition)table.FieldDefinitionNamed(Collection + "_NormalDemandAdjustmentValue")).SetValue(add, 0.5);
                // Commit after both rows are entered, so the move below works on committed rows.
                table.Commit();

                table.Position = multiply;
                // With Position on the first row, MoveDown swaps the two rows: the operation 0 /
                // 0.5 row becomes first and the operation 2 / 1.2 row second.
                table.MoveDown();
                table.Commit();
                // The table's edited collection is set back on the options field before the table
                // is disposed.
                adjustments.SetValue(optionsID, table.CollectionFieldListManager);
            }

            ICollectionFieldListManager stored = (ICollectionFieldListManager)adjustments.GetValue(optionsID);
            Assert.Equal(2, stored.Count);
            // Row 0 must now hold the row that was entered second; doubles are compared to 6
            // decimal places.
            Assert.Equal(0, (int)stored.Field("SCADANormalDemandOperation").GetValue(0));
            Assert.Equal(0.5, (double)stored.Field(Collection + "_NormalDemandAdjustmentValue").GetValue(0), 6);
            Assert.Equal(2, (int)stored.Field("SCADANormalDemandOperation").GetValue(1));
            Assert.Equal(1.2, (double)stored.Field(Collection + "_NormalDemandAdjustmentValue").GetValue(1), 6);
            // The order index has to follow the new positions, 0 then 1, not the entry order.
            for (int row = 0; row < 2; row++)
                Assert.Equal(row, (int)stored.Field(Collection + "_NormDemandAdjustmentOrderIndex").GetValue(row));
            string first = (string)stored.Field(Collection + "_Identifier").GetValue(0);
            string second = (string)stored.Field(Collection + "_Identifier").GetValue(1);
            // Each row gets a non-empty identifier, and the two differ.
            Assert.False(string.IsNullOrEmpty(first));
            Assert.NotEqual(first, second);
        }
    }
}
