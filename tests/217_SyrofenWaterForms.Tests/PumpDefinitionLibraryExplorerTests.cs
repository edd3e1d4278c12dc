/*
 * Builds a throwaway water project and engineering-library registry in a temp folder, then checks
 * that the library explorer's property grid for a pump definition entry follows the entry's
 * definition type. The constructor copies the prototype database out of a freshly built
 * ScadaWaterModel, creates a project over it, and opens the library service under a unique product
 * name. Dispose undoes these steps: it closes the library service before deleting its registry
 * folder, and stops the project before deleting the temp directory.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.EngineeringLibraries;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The water engineering library explorer opening a pump definition library entry: its
    /// property grid shows the fields of the entry's definition type (a constant power pump shows
    /// its power, not the shutoff/design/maximum points) and the library's label and notes.
    /// </summary>
    public class PumpDefinitionLibraryExplorerTests : IDisposable
    {
        private const HmiProductBeta Product = HmiProductBeta.Melrevik;
        /// <summary>
        /// The folder name is unique to each test instance, so leftover or parallel runs cannot
        /// collide. Dispose deletes the folder recursively.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217l-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;

        public PumpDefinitionLibraryExplorerTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            // The file name is read while the source is still open. The source is then closed
            // before its file is copied into the project folder.
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            // The application model is given the folder that now holds the prototype copy, so it
            // has to be created after the copy.
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Pumps.wtg"));
            EngineeringLibraryService.ConnectionType = ConnectionType.Sqlite;
            // A fresh product name on each run gives the service its own config file, whose folder
            // Dispose removes.
            EngineeringLibraryService.ProductName = "Tests217-" + Guid.NewGuid().ToString("N");
            EngineeringLibraryService.Open();
        }

        public void Dispose()
        {
            // The folder is read from ConfigFilename before Close, while the service still reports
            // it.
            string registryFolder = Path.GetDirectoryName(EngineeringLibraryService.ConfigFilename);
            EngineeringLibraryService.Close();
            Directory.Delete(registryFolder, true);
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void ConstantPowerEntryShowsItsPowerAndNotTheCurvePoints()
        {
            // The library type is registered for the product before a library of that type is
            // created and registered.
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiPumpDefinitionLibrary, new[] { Product });
            IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(
                Path.Combine(m_directory, "PumpDefinitions.xml"), StandardEngineeringLibraryType.HmiPumpDefinitionLibrary, Product), Product);
            // Add returns the new entry's id, and both field writes below target that id.
            int id = library.Add();
            ((IEditField)library.ModelingElementField("Label")).SetValue(id, "Booster");
            ((IEditField)library.EngineeringLibraryField("PumpDefinitionType")).SetValue(id, (int)PumpDefinitionTypeEnum.ConstantPowerType);

            WaterEngineeringLibraryExplorerControlModel explorer = new WaterEngineeringLibraryExplorerControlModel(null, m_model, m_model.SupportElementEventChannel, null);
            IPropertyGridEditorModel grid = (IPropertyGridEditorModel)explorer.NewElementEditorModel((IEngineeringReference)library.Element(id), false);

            // Cast lets null entries through, so Where drops them before Name is read.
            string[] shown = grid.FilteredFieldDefinitions().Cast<IFieldDefinition>().Where(definition => definition != null).Select(definition => definition.Name).ToArray();
            Assert.Contains("ConstantPowerType_PumpPower", shown);
            Assert.DoesNotContain("ShutoffHead", shown);
            Assert.DoesNotContain("DesignHead", shown);
            // The grid's label comes from the Label field written on the entry above.
            Assert.Equal("Booster", ((IReportEditorModel)grid).ElementLabel);
        }
    }
}
