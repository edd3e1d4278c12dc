/*
 * Tests that the IDF curve equation table of a storm event group shows its coefficients through
 * the storm-sewer number formatters. A SQLite-backed storm event group library is created and
 * registered, and a group with one storm is added. A coefficient is stored on that storm. The test
 * then opens IDFCurveEquationCollectionTableEditorModel on the storm collection with the
 * storm-sewer formatters and reads the coefficient back as display text. The library service is
 * opened per instance in the constructor and closed in Dispose.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The IDF curve equation table of a storm event group (a StormEventGroupLibrary of 134), opened
    /// with the storm-sewer formatters a storm-sewer product registers.
    /// </summary>
    public class StormEventTableTests : IDisposable
    {
        /// <summary>
        /// One product is used for type registration, creation and lookup of the library.
        /// </summary>
        private const HmiProductBeta Product = HmiProductBeta.StormCAD;
        /// <summary>
        /// A per-instance temporary folder for the library file, deleted in Dispose if it was
        /// created.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "202se-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The service's connection type and a GUID-unique product name are set before Open.
        /// </summary>
        public StormEventTableTests()
        {
            EngineeringLibraryService.ConnectionType = ConnectionType.Sqlite;
            EngineeringLibraryService.ProductName = "Tests202-" + Guid.NewGuid().ToString("N");
            EngineeringLibraryService.Open();
        }

        /// <summary>
        /// The config folder is found before Close, then deleted recursively together with the
        /// library folder.
        /// </summary>
        public void Dispose()
        {
            string registryFolder = Path.GetDirectoryName(EngineeringLibraryService.ConfigFilename);
            EngineeringLibraryService.Close();
            Directory.Delete(registryFolder, true);
            if (Directory.Exists(m_folder))
                Directory.Delete(m_folder, true);
        }

        [Fact]
        public void TheIdfCurveEquationTableShowsItsCoefficientsThroughTheStormSewerFormatters()
        {
            // The library type is registered for the product before the library is created for it.
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiStormEventGroupLibrary, new[] { Product });
            Guid guid = EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(Path.Combine(m_folder, "Storms.xml"), StandardEngineeringLibraryType.HmiStormEventGroupLibrary, Product);
            IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(guid, Product);
            // The group id selects which group's storm collection is read next.
            int id = library.Add();
            ICollectionFieldListManager events = (ICollectionFieldListManager)library.EngineeringLibraryField("StormEventsCollection").GetValue(id);
            // One storm row; the coefficient below is set on this row.
            int row = events.Add();
            ((IEditField)events.Field("IdfCurveEquationType_CoeffA")).SetValue(row, 12.34567);

            // The same formatter set a storm-sewer product registers. The table takes its display
            // formats from it.
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            IDFCurveEquationCollectionTableEditorModel table = new IDFCurveEquationCollectionTableEditorModel(events, "IDF", formats);

            // Field definition 1 is taken as the CoeffA column. The assert ties it to the value
            // stored above.
            UnitizedDomainFieldDefinition coeffA = (UnitizedDomainFieldDefinition)table.FieldDefinitions[1];
            // The stored 12.34567 comes back as text rounded to three decimals, 12.346, so
            // GetValue returns the formatted string, not the raw number.
            Assert.Equal("12.346", coeffA.GetValue(row));
        }
    }
}
