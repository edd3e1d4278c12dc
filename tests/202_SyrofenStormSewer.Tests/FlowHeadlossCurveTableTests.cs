/*
 * Tests two table editor models over one curve of a flow-headloss curve library. The editable
 * table formats values and writes edits back to the curve when a row edit ends. The library
 * variant shows the same curve but allows no sorting and no setting of values. The constructor
 * opens the static library service with SQLite under a new product name, registers the library
 * type for the product, and creates a library whose file lives in a new temp folder. Dispose
 * closes the service and deletes both the configuration folder and that temp folder. Each test
 * adds its own curve through NewCurve.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The flow-headloss curve table of a curve in a flow-headloss curve library (134), opened with
    /// the storm-sewer formatters a storm-sewer product registers.
    /// </summary>
    public class FlowHeadlossCurveTableTests : IDisposable
    {
        private const HmiProductBeta Product = HmiProductBeta.StormCAD;
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "202fh-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// xUnit builds a new instance, and so a new library, for each test.
        /// </summary>
        private readonly IEngineeringLibrary m_library;

        public FlowHeadlossCurveTableTests()
        {
            EngineeringLibraryService.ConnectionType = ConnectionType.Sqlite;
            EngineeringLibraryService.ProductName = "Tests202fh-" + Guid.NewGuid().ToString("N");
            EngineeringLibraryService.Open();
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiFlowHeadlossCurveLibrary, new[] { Product });
            Guid guid = EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(Path.Combine(m_folder, "Curves.xml"), StandardEngineeringLibraryType.HmiFlowHeadlossCurveLibrary, Product);
            m_library = EngineeringLibraryService.EngineeringLibrary(guid, Product);
        }

        public void Dispose()
        {
            string registryFolder = Path.GetDirectoryName(EngineeringLibraryService.ConfigFilename);
            EngineeringLibraryService.Close();
            Directory.Delete(registryFolder, true);
            if (Directory.Exists(m_folder))
                Directory.Delete(m_folder, true);
        }

        private ICollectionFieldListManager NewCurve()
        {
            int id = m_library.Add();
            // Adds a library entry and returns the value of its curve field, a row collection that
            // the tests fill directly.
            return (ICollectionFieldListManager)m_library.EngineeringLibraryField(StandardEngineeringLibraryFieldName.GenericFlowHeadlossCurve).GetValue(id);
        }

        [Fact]
        public void TheTableReadsAndWritesTheCurvePoints()
        {
            ICollectionFieldListManager curve = NewCurve();
            // Add returns the new row's id, which addresses the same row in both the curve and the
            // table.
            int row = curve.Add();
            ((IEditField)curve.Field("GenericFlowHeadlossCurve_Flow")).SetValue(row, 2.5);
            ((IEditField)curve.Field("GenericFlowHeadlossCurve_Headloss")).SetValue(row, 0.75);

            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            FlowHeadlossCurveTableEditorModel table = new FlowHeadlossCurveTableEditorModel(curve, "Curve", formats);

            // The table has two columns, flow and headloss.
            Assert.Equal(2, table.ColumnDefinitions.Count);
            UnitizedDomainFieldDefinition headloss = (UnitizedDomainFieldDefinition)table.FieldDefinitionNamed("GenericFlowHeadlossCurve_Headloss");
            // The expected text is 0.75 formatted as "0.00" in the current culture, so it is
            // "0.75" or "0,75" depending on the decimal separator.
            Assert.Equal(0.75.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture), headloss.GetValue(row));

            // A headloss typed into the table reaches the library curve when the row's edit ends.
            ((System.ComponentModel.IEditableObject)table).BeginEdit();
            // The value is entered as current-culture text between BeginEdit and EndEdit, and the
            // curve is read back only after EndEdit.
            headloss.SetValue(row, 1.25.ToString(System.Globalization.CultureInfo.CurrentCulture));
            ((System.ComponentModel.IEditableObject)table).EndEdit();
            // The comparison uses six decimal places, since the value goes through a text round
            // trip before it is stored as a double.
            Assert.Equal(1.25, (double)curve.Field("GenericFlowHeadlossCurve_Headloss").GetValue(row), 6);
        }

        [Fact]
        public void TheLibraryTableShowsTheCurveButRefusesEdits()
        {
            ICollectionFieldListManager curve = NewCurve();
            int row = curve.Add();
            ((IEditField)curve.Field("GenericFlowHeadlossCurve_Headloss")).SetValue(row, 0.75);

            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            // The library variant is built on the same curve with the same formatter set.
            EngLibraryFlowHeadlossCurveTableEditorModel table = new EngLibraryFlowHeadlossCurveTableEditorModel(curve, "Curve", formats);

            // Sorting is off and every field definition refuses set values, so no column of the
            // library table can be edited.
            Assert.False(table.SupportsSorting);
            foreach (DomainFieldDefinition definition in table.FieldDefinitions)
                Assert.False(definition.SupportsSetValues);
        }
    }
}
