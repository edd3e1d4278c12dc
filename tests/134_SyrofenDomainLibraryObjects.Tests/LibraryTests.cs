/*
 * Tests the static engineering library service: creating, registering, saving as XML, reloading,
 * unregistering, translating between library types and upgrading older library files. The
 * constructor points the service at an SQLite registry under a product name unique to each test
 * and opens it. Dispose closes the service, then deletes the registry folder and the test's
 * temporary library folder. Because the service holds static state, each test declares which
 * library types the product uses, through SetEngineeringLibraryTypeInfo, before it creates any
 * library. AddHeadFlowPump adds one labeled pump with a single head/flow row, which several tests
 * reload and check.
 */
using System;
using System.IO;
using Syrofen.Domain.LibraryObjects.LibraryUpdaters;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.LibraryObjects.Tests
{
    // EngineeringLibraryService is static: the tests that use it run one at a time.
    [Collection("EngineeringLibraryService")]
    public class LibraryTests : IDisposable
    {
        /// <summary>
        /// Every call in these tests passes this one product value.
        /// </summary>
        private const HmiProductBeta Product = HmiProductBeta.Melrevik;
        /// <summary>
        /// Only a path; the library files below are placed in it, and Dispose deletes it only if it
        /// exists.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "lib134-" + Guid.NewGuid().ToString("N"));

        public LibraryTests()
        {
            // A registry of its own under the local application data folder.
            EngineeringLibraryService.ConnectionType = ConnectionType.Sqlite;
            // The GUID makes the product name, and with it the registry location, differ for each
            // test instance.
            EngineeringLibraryService.ProductName = "Tests134-" + Guid.NewGuid().ToString("N");
            EngineeringLibraryService.Open();
        }

        public void Dispose()
        {
            // The registry folder is taken from ConfigFilename before Close, and the folder is
            // deleted with all its contents after Close.
            string registryFolder = Path.GetDirectoryName(EngineeringLibraryService.ConfigFilename);
            EngineeringLibraryService.Close();
            Directory.Delete(registryFolder, true);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void CreatedLibraryIsSavedAsXmlAndLoadsBack()
        {
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiPumpCurveLibrary, new[] { Product });
            string source = Path.Combine(folder, "Pumps.xml");
            // Creates the library file and registers it in one call, returning the library's GUID.
            Guid guid = EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(source, StandardEngineeringLibraryType.HmiPumpCurveLibrary, Product);

            IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(guid, Product);
            int folderID = library.AddFolder();
            // The pump is then moved under the folder, so the reload below must also keep the
            // parent link.
            int id = AddHeadFlowPump(library, "Pump A", 10.0, 2.5);
            ((ITreeElement)library.Element(id)).ParentID = folderID;
            library.Commit();
            // The saved file names the type as "PumpCurveLibrary".
            Assert.Contains("EngineeringLibraryType=\"PumpCurveLibrary\"", File.ReadAllText(source));

            // Closing drops what is in memory: the next read loads the file again.
            library.Close(false);
            Assert.Equal(guid, ((IEngineeringLibraryEx)library).GetPersistedGuid());
            // A count of 2 is the folder plus the pump.
            Assert.Equal(2, library.Count);
            Assert.Equal("Pump A", library.ModelingElementField("Label").GetValue(id));
            Assert.Equal(folderID, ((ITreeElement)library.Element(id)).ParentID);
            // The pump curve type is stored as an int, so the enum is cast to compare.
            Assert.Equal((int)PumpCurveType.InlineHeadFlowType, library.EngineeringLibraryField("PumpCurveType").GetValue(id));
            ICollectionFieldListManager curve = (ICollectionFieldListManager)library.EngineeringLibraryField("HeadFlowCurve").GetValue(id);
            Assert.Equal(1, curve.Count);
            Assert.Equal(10.0, curve.Field("HeadFlowCurve_PumpHead").GetValue(0));
            Assert.Equal(2.5, curve.Field("HeadFlowCurve_PumpHeadFlow").GetValue(0));
        }

        [Fact]
        public void RegisteredLibraryIsFoundAgainAndUnregistered()
        {
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiMaterialLibrary, new[] { Product });
            string source = Path.Combine(folder, "Materials.xml");
            // CreateEngineeringLibrary only makes the file; the library is not registered until
            // RegisterEngineeringLibrary below.
            Guid created = EngineeringLibraryService.CreateEngineeringLibrary(source, StandardEngineeringLibraryType.HmiMaterialLibrary, Product);
            Assert.False(EngineeringLibraryService.Exists(created, Product));

            Guid guid = EngineeringLibraryService.RegisterEngineeringLibrary(source, StandardEngineeringLibraryType.HmiMaterialLibrary, Product);

            // Registering the file returns the GUID that creation wrote into it.
            Assert.Equal(created, guid);
            Assert.True(EngineeringLibraryService.Exists(guid, Product));
            // With only the material library registered, it is the product's only library type.
            Assert.Equal(new[] { StandardEngineeringLibraryType.HmiMaterialLibrary }, EngineeringLibraryService.EngineeringLibraryTypeNames(Product));
            IEngineeringLibrary library = (IEngineeringLibrary)Assert.Single(EngineeringLibraryService.EngineeringLibraries(StandardEngineeringLibraryType.HmiMaterialLibrary, Product));
            Assert.Equal(guid, library.Guid);
            Assert.Equal(source, library.Source);

            EngineeringLibraryService.UnregisterEngineeringLibrary(guid, Product);
            Assert.False(EngineeringLibraryService.Exists(guid, Product));
            // After unregistering, the list for that type is empty, not just missing the one GUID.
            Assert.Empty(EngineeringLibraryService.EngineeringLibraries(StandardEngineeringLibraryType.HmiMaterialLibrary, Product));
        }

        [Fact]
        public void RegisteringARegisteredLibraryAgainKeepsItRegistered()
        {
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiMaterialLibrary, new[] { Product });
            string source = Path.Combine(folder, "Materials.xml");
            Guid guid = EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(source, StandardEngineeringLibraryType.HmiMaterialLibrary, Product);

            // Registering an already registered file returns the same GUID, and Single below shows
            // that no second entry was made.
            Assert.Equal(guid, EngineeringLibraryService.RegisterEngineeringLibrary(source, StandardEngineeringLibraryType.HmiMaterialLibrary, Product));

            Assert.True(EngineeringLibraryService.Exists(guid, Product));
            IEngineeringLibrary library = (IEngineeringLibrary)Assert.Single(EngineeringLibraryService.EngineeringLibraries(StandardEngineeringLibraryType.HmiMaterialLibrary, Product));
            Assert.Equal(guid, library.Guid);
            EngineeringLibraryService.UnregisterEngineeringLibrary(guid, Product);
            Assert.False(EngineeringLibraryService.Exists(guid, Product));
        }

        [Fact]
        public void PumpCurveIsUpgradedToPumpDefinition()
        {
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiPumpCurveLibrary, new[] { Product });
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiPumpDefinitionLibrary, new[] { Product });
            IEngineeringLibrary oldLibrary = EngineeringLibraryService.EngineeringLibrary(
                EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(Path.Combine(folder, "Old.xml"), StandardEngineeringLibraryType.HmiPumpCurveLibrary, Product), Product);
            AddHeadFlowPump(oldLibrary, "Pump A", 10.0, 2.5);
            IEngineeringLibrary newLibrary = EngineeringLibraryService.EngineeringLibrary(
                EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(Path.Combine(folder, "New.xml"), StandardEngineeringLibraryType.HmiPumpDefinitionLibrary, Product), Product);

            // The translation reads the old pump curve library and fills the new pump definition
            // library.
            new PumpCurveToPumpDefinitionTranslater().TranslateFile(oldLibrary, newLibrary);

            // After Close(false) the reads below load the new library again, so they see what the
            // translation left there.
            newLibrary.Close(false);
            int id = (int)Assert.Single(newLibrary.ElementIDs());
            Assert.Equal("Pump A", newLibrary.ModelingElementField("Label").GetValue(id));
            // A head/flow pump becomes a multiple point definition, with its head and flow in
            // PumpCurve_Head and PumpCurve_Discharge.
            Assert.Equal((int)PumpDefinitionType.MultiplePointType, newLibrary.EngineeringLibraryField("PumpDefinitionType").GetValue(id));
            ICollectionFieldListManager curve = (ICollectionFieldListManager)newLibrary.EngineeringLibraryField("PumpCurve").GetValue(id);
            Assert.Equal(1, curve.Count);
            Assert.Equal(10.0, curve.Field("PumpCurve_Head").GetValue(0));
            Assert.Equal(2.5, curve.Field("PumpCurve_Discharge").GetValue(0));
        }

        [Fact]
        public void OlderLibraryFileIsUpgradedWhenOpenedAndAnotherTypeIsRefused()
        {
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiPumpCurveLibrary, new[] { Product });
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiMaterialLibrary, new[] { Product });
            string source = Path.Combine(folder, "Pumps.xml");
            Guid guid = EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(source, StandardEngineeringLibraryType.HmiPumpCurveLibrary, Product);
            IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(guid, Product);
            AddHeadFlowPump(library, "Pump A", 10.0, 2.5);
            library.Commit();
            library.Close(false);
            // With the library closed, the file's schema version attribute is rewritten to an
            // older value.
            File.WriteAllText(source, File.ReadAllText(source).Replace("SchemaVersion=\"5.0.0.1\"", "SchemaVersion=\"4.0.0.0\""));

            // Reading Count loads the file again; afterwards the file holds the current version
            // once more, so loading upgraded it and wrote it back.
            Assert.Equal(1, library.Count);
            Assert.Contains("SchemaVersion=\"5.0.0.1\"", File.ReadAllText(source));

            // The pump curve file is refused when it is registered as a material library.
            Assert.Throws<ApplicationException>(() => EngineeringLibraryService.RegisterEngineeringLibrary(
                source, StandardEngineeringLibraryType.HmiMaterialLibrary, Product));
        }

        private static int AddHeadFlowPump(IEngineeringLibrary library, string label, double head, double flow)
        {
            // Add returns the new element's ID, which the label and curve fields below are keyed
            // by.
            int id = library.Add();
            ((IEditField)library.ModelingElementField("Label")).SetValue(id, label);
            ((IEditField)library.EngineeringLibraryField("PumpCurveType")).SetValue(id, (int)PumpCurveType.InlineHeadFlowType);
            IEditField curveField = (IEditField)library.EngineeringLibraryField("HeadFlowCurve");
            ICollectionFieldListManager curve = (ICollectionFieldListManager)curveField.GetValue(id);
            // Add on the curve returns the new row's index, and the head and flow values are set
            // on that row.
            int row = curve.Add();
            ((IEditField)curve.Field("HeadFlowCurve_PumpHead")).SetValue(row, head);
            ((IEditField)curve.Field("HeadFlowCurve_PumpHeadFlow")).SetValue(row, flow);
            // The edited curve is written back to the element, and the curve count field is then
            // set to 1 for the single row.
            curveField.SetValue(id, curve);
            ((IEditField)library.EngineeringLibraryField("HeadFlowCurveCount")).SetValue(id, 1);
            return id;
        }
    }
}
