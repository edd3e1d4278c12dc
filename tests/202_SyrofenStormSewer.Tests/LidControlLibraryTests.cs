/*
 * Checks which fields the storm-sewer engineering library's LID control property grid shows once a
 * control's type is set. Each test registers the LID controls library type, creates and registers
 * a library file under a temporary folder, adds one control, and sets its LIDControlType before
 * building the grid model. The constructor opens the engineering library service on SQLite, and
 * Dispose closes it and deletes both the service's configuration folder and the library folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.EngineeringLibrary;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The property grid of a LID control in a LID controls library (134), as the storm-sewer
    /// engineering library explorer opens it: the fields it shows follow the control's type.
    /// </summary>
    public class LidControlLibraryTests : IDisposable
    {
        /// <summary>
        /// The product both tests register the library type for and create the library under.
        /// </summary>
        private const HmiProductBeta Product = HmiProductBeta.StormCAD;
        /// <summary>
        /// A per-instance folder for the library file; CreateAndRegisterEngineeringLibrary is
        /// handed a path inside it, and Dispose deletes it only if it exists.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "202lid-" + Guid.NewGuid().ToString("N"));

        public LidControlLibraryTests()
        {
            EngineeringLibraryService.ConnectionType = ConnectionType.Sqlite;
            // A new product name per test instance; Dispose later deletes the whole folder of the
            // service's ConfigFilename, whatever it names.
            EngineeringLibraryService.ProductName = "Tests202lid-" + Guid.NewGuid().ToString("N");
            EngineeringLibraryService.Open();
        }

        public void Dispose()
        {
            // The folder is taken from ConfigFilename before Close, then deleted recursively once
            // the service is closed.
            string registryFolder = Path.GetDirectoryName(EngineeringLibraryService.ConfigFilename);
            EngineeringLibraryService.Close();
            Directory.Delete(registryFolder, true);
            if (Directory.Exists(m_folder))
                Directory.Delete(m_folder, true);
        }

        [Fact]
        public void TheGridShowsTheSharedFieldsAndThenTheFieldsOfTheControlsType()
        {
            // The library type is registered for the product before a library of that type is
            // created on the next line.
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiLIDControlsLibrary, new[] { Product });
            Guid guid = EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(Path.Combine(m_folder, "Lids.xml"), StandardEngineeringLibraryType.HmiLIDControlsLibrary, Product);
            IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(guid, Product);
            // Add returns the new control's id; the type written right after it decides which
            // type-specific fields the grid shows.
            int id = library.Add();
            ((IEditField)library.EngineeringLibraryField("LIDControlType")).SetValue(id, (int)LIDControlType.RainBarrel);

            // The grid formats its numeric fields through this manager, built from the storm-sewer
            // formatters.
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            LIDControlsLibraryPropertyGridEditorModel grid = new LIDControlsLibraryPropertyGridEditorModel(id, library, formats,
                new DomainElementEventChannel(), new UndoManager(10), null, null, false);

            string[] names = grid.FilteredFieldDefinitions().Cast<IFieldDefinition>().Select(definition => definition.Name).ToArray();
            // Assert.Equal compares the sequences in order: the five shared fields come first,
            // then the rain barrel's five storage and underdrain fields, so any reordering or
            // extra field fails the test.
            Assert.Equal(new[] { "EngineeringReferenceField", "EngineeringLibrarySourceField", "Label", "Notes", "LIDControlType",
                "LIDControl_StorageHeight", "LIDControl_UnderdrainCoefficient", "LIDControl_UnderdrainExponent",
                "LIDControl_UnderdrainHeights", "LIDControl_UnderdrainDelay" }, names);
        }

        [Fact]
        public void ABioRetentionCellsGridShowsItsSoilConductivity()
        {
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiLIDControlsLibrary, new[] { Product });
            // Same setup as the first test, with the calls nested into one expression.
            IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(
                Path.Combine(m_folder, "Lids.xml"), StandardEngineeringLibraryType.HmiLIDControlsLibrary, Product), Product);
            int id = library.Add();
            ((IEditField)library.EngineeringLibraryField("LIDControlType")).SetValue(id, (int)LIDControlType.BioRetentionCell);

            LIDControlsLibraryPropertyGridEditorModel grid = new LIDControlsLibraryPropertyGridEditorModel(id, library,
                NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters()), new DomainElementEventChannel(), new UndoManager(10), null, null, false);

            // Contains checks only that the bio-retention cell's soil conductivity field appears,
            // not its position or the other fields.
            Assert.Contains("LIDControl_SoilConductivity", grid.FilteredFieldDefinitions().Cast<IFieldDefinition>().Select(definition => definition.Name));
        }
    }
}
