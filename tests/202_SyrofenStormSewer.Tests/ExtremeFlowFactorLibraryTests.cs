/*
 * Checks that an extreme flow factor library entry edited under the library element editor model
 * reaches the library file on Commit, and that the commit raises an ItemsModified change. The
 * constructor opens the engineering library service with a SQLite connection under a new product
 * name. Dispose closes the service and deletes both the folder of its configuration file and the
 * folder holding the library file. The service is used through static members, so its settings
 * apply process-wide.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
    /// An extreme flow factor library entry (134) edited through the storm-sewer library element
    /// editor model: its commit writes the library and tells the bound views to refresh.
    /// </summary>
    public class ExtremeFlowFactorLibraryTests : IDisposable
    {
        private const HmiProductBeta Product = HmiProductBeta.StormCAD;
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "202eff-" + Guid.NewGuid().ToString("N"));

        public ExtremeFlowFactorLibraryTests()
        {
            EngineeringLibraryService.ConnectionType = ConnectionType.Sqlite;
            // Each instance uses a new product name, and Dispose removes the folder of the
            // service's ConfigFilename.
            EngineeringLibraryService.ProductName = "Tests202eff-" + Guid.NewGuid().ToString("N");
            EngineeringLibraryService.Open();
        }

        public void Dispose()
        {
            // The folder is read from ConfigFilename before Close is called.
            string registryFolder = Path.GetDirectoryName(EngineeringLibraryService.ConfigFilename);
            EngineeringLibraryService.Close();
            Directory.Delete(registryFolder, true);
            if (Directory.Exists(m_folder))
                Directory.Delete(m_folder, true);
        }

        [Fact]
        public void CommittingAnEditedEntryWritesTheLibraryAndRefreshesTheViews()
        {
            // The library type is registered for the product before a library of that type is
            // created and fetched for it.
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiExtremeFlowFactorLibrary, new[] { Product });
            string path = Path.Combine(m_folder, "Factors.xml");
            Guid guid = EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(path, StandardEngineeringLibraryType.HmiExtremeFlowFactorLibrary, Product);
            IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(guid, Product);
            int id = library.Add();
            // The first commit saves the entry with no label text, so finding the label in the
            // file later shows that the editor model's commit wrote it.
            library.Commit();
            Assert.DoesNotContain("Peak factors", File.ReadAllText(path));

            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            ExtremeFlowFactorLibraryElementEditorModel model = new ExtremeFlowFactorLibraryElementEditorModel(library, formats,
                new DomainElementEventChannel(), new UndoManager(10), null, null, false);
            List<ItemChangeType> changes = new List<ItemChangeType>();
            // Every change type raised is collected, and the test only requires ItemsModified to
            // be among them.
            model.ItemsChanged += (sender, e) => changes.Add(e.ItemChangeType);

            ((IEditField)library.ModelingElementField("Label")).SetValue(id, "Peak factors");
            // The label is set on the library field, and this Commit on the model is followed by
            // the check that the file now holds it.
            model.Commit();

            Assert.Contains(ItemChangeType.ItemsModified, changes);
            Assert.Contains("Peak factors", File.ReadAllText(path));
        }
    }
}
