/*
 * Builds a fresh water project in a temporary directory for each test, adds an energy pricing
 * element and fills that element's price curve through the curve table editor model, one row at a
 * time. The edited rows are committed and the table's collection is written back to the element's
 * field. The curve is then read back from the element to check the prices. The constructor and
 * Dispose bracket every test: setup copies the SCADA water model's database as the prototype
 * before the project is created, and teardown stops the project before the directory is deleted.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Components;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The energy pricing editor's price curve table (EnergyPricingCurveTableEditorModel, the grid
    /// the energy pricing editor shows for a time-of-day tariff) on an energy pricing element of a
    /// water project (138's model, opened by the water application model as the SCADA test does):
    /// the times and prices entered row by row are committed and written back to the element.
    /// </summary>
    public class EnergyPricingCurveEditingTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so the GUID (in "N" form, 32 hex
        /// digits without hyphens) gives every test a directory of its own.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217d-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;

        public EnergyPricingCurveEditingTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            // The model file's path has to be read while the source is still open; the copy is
            // made only after the source is closed.
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Pricing.wtg"));
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void PricesEnteredInTheCurveTableAreSavedToTheEnergyPricing()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            ISupportElementManager pricings = project.DomainDataSet.SupportElementManager((int)SupportElementType.EnergyPricingElementManager);
            int pricing = pricings.Add();
            IEditField curve = (IEditField)pricings.SupportElementField("EnergyPriceCurve");
            double[] prices = { 0.08, 0.15, 0.11 };

            // The table is built on the curve collection the new element currently holds, and the
            // using block disposes it only after its collection has been written back.
            using (EnergyPricingCurveTableEditorModel table = new EnergyPricingCurveTableEditorModel(
                (ICollectionFieldListManager)curve.GetValue(pricing), "EnergyPriceCurve", project.NumericPresentationManager))
            {
                for (int i = 0; i < prices.Length; i++)
                {
                    // AddNew returns the row's id, which both SetValue calls take; the times come
                    // out as 8, 16 and 24 (8 times the row's one-based position), each paired with
                    // the price at the same index.
                    int row = table.AddNew();
                    ((IDomainFieldDefinition)table.FieldDefinitionNamed("EnergyPriceCurve_TimeFromStart")).SetValue(row, 8.0 * (i + 1));
                    ((IDomainFieldDefinition)table.FieldDefinitionNamed("EnergyPriceCurve_EnergyPrice")).SetValue(row, prices[i]);
                }
                // Commit must come before the write-back. The stored curve is then fetched again
                // with GetValue, so the assertions check what the element holds rather than the
                // table's own copy.
                table.Commit();
                curve.SetValue(pricing, table.CollectionFieldListManager);
            }

            ICollectionFieldListManager stored = (ICollectionFieldListManager)curve.GetValue(pricing);
            Assert.Equal(3, stored.Count);
            IUnitizedField price = (IUnitizedField)stored.Field("EnergyPriceCurve_EnergyPrice");
            for (int i = 0; i < prices.Length; i++)
                Assert.Equal(prices[i], price.GetDoubleValue(i), 6);
        }
    }
}
