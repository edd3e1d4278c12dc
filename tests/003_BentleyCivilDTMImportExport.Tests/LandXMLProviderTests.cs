/*
 * Tests the terrain import/export manager, which holds the LandXML provider next to TestProvider.
 * TestProvider is registered by name from TestProviderLoader's constructor. The LandXML tests
 * write small files into a shared temp folder, then check file filters, surface listing and data
 * states, file units, and import. For export, the settings from GetExportProperties are changed
 * first and ExportDTM then writes them into the file, which is read back with GetDTMNames.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.Civil.DTM.ImportExport;
using Bentley.Geometry;
using Bentley.ECObjects.Instance;
using Xunit;

namespace Bentley.Civil.DTM.ImportExport.Tests
{
    // Plays a provider plug-in (as 005's MX loader does): the plug-in manager creates it, and it
    // registers its provider with the manager.
    [DTMImportExportProvider(Name = "TestFormat", Description = "Test", FileFilter = "*.tst", CanImport = true)]
    public class TestProviderLoader
    {
        public TestProviderLoader()
        {
            // The check keeps a second construction of the loader from registering another
            // TestFormat provider.
            if (!DTMImportExportManager.Instance.ProviderExists("TestFormat"))
                DTMImportExportManager.Instance.RegisterProvider(new TestProvider());
        }
    }

    public class TestProvider : DTMImportExportProvider
    {
        public TestProvider() : base("TestFormat", "Test", "*.tst") { }
        public override bool CanImport { get { return true; } }
        public override bool CanExport { get { return false; } }
        /// <summary>
        /// Only the name, file filter and flags are used by the tests: listing and import give null
        /// and export writes nothing.
        /// </summary>
        public override IEnumerable<DTMImportExportDescription> GetDTMNames(string filename) { return null; }
        public override DTM ImportDTM(DTMImportExportDescription description) { return null; }
        public override void ExportDTM(DTM exportedDtm, string fileName, string surfaceName, bool isMetric, FileUnits fileUnits) { }
    }

    public class LandXMLProviderTests
    {
        /// <summary>
        /// CreateDirectory does nothing when the folder exists, so every call returns the same
        /// folder and files of earlier runs are overwritten.
        /// </summary>
        private static string Folder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "003_LandXMLProviderTests");
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void ManagerHoldsTheLandXMLProviderAndThePlugInProviders()
        {
            DTMImportExportManager manager = DTMImportExportManager.Instance;

            Assert.True(manager.ProviderExists("LandXML"));
            Assert.IsType<TestProvider>(manager.GetProvider("TestFormat"));
            // "ground.TST" passes the "*.tst" filter, so the extension check ignores case.
            Assert.True(manager.GetProvider("TestFormat").IsFileSupported("ground.TST"));
        }

        [Fact]
        public void LandXMLProviderListsImportsAndExportsSurfaces()
        {
            DTMImportExportProvider provider = DTMImportExportManager.Instance.GetProvider("LandXML");
            string file = Path.Combine(Folder(), "site.xml");
            File.WriteAllText(file,
                "<?xml version=\"1.0\"?>\n<LandXML version=\"1.2\">\n" +
                "  <Units><Imperial linearUnit=\"foot\" /></Units>\n" +
                "  <Surfaces>\n" +
                "    <Surface name=\"Existing\"><Definition surfType=\"TIN\"></Definition></Surface>\n" +
                "    <Surface name=\"Lines\"><SourceData></SourceData></Surface>\n" +
                "  </Surfaces>\n</LandXML>\n");

            // A .tin file is rejected by extension alone, and it is never written.
            Assert.False(provider.IsFileSupported(Path.ChangeExtension(file, ".tin")));
            Assert.True(provider.IsFileSupported(file));
            DTMImportExportDescription[] surfaces = provider.GetDTMNames(file).ToArray();
            Assert.Equal(new[] { "Existing", "Lines" }, surfaces.Select(s => s.Name).ToArray());
            // The surface with a Definition element reads as SourceData, while the one with only
            // SourceData reads as GeometryOnly.
            Assert.Equal(DTMImportExportDescription.DTMDataState.SourceData, surfaces[0].DataState);
            Assert.Equal(DTMImportExportDescription.DTMDataState.GeometryOnly, surfaces[1].DataState);
            DTMImportExportProvider.ValidUnitsForImport units = provider.GetValidFileUnits(file);
            // Imperial linearUnit="foot" becomes the single unit Feet, described as "Feet".
            Assert.Equal(new[] { FileUnits.Feet }, units.Units);
            Assert.Equal(new[] { "Feet" }, units.Descriptions);
            // Even the GeometryOnly surface imports to a non-null terrain.
            Assert.NotNull(provider.ImportDTM(surfaces[1]));

            string exported = Path.Combine(Folder(), "export.xml");
            // Changes to this settings instance must come before ExportDTM, which writes them: the
            // project name lands in the Project element, and with options 3 and an empty terrain
            // the file holds no Definition element.
            IECInstance settings = provider.GetExportProperties(exported);
            settings["PROP_LandXMLExport_ProjectName"].StringValue = "Storm run";
            settings["PROP_LandXMLExport_ExportOptions"].IntValue = 3;
            // isMetric true with Meters gives a Metric element with linearUnit="meter".
            provider.ExportDTM(new DTM(), exported, "Design", true, FileUnits.Meters);

            string text = File.ReadAllText(exported);
            Assert.Contains("<Metric linearUnit=\"meter\"", text);
            Assert.Contains("<Project name=\"Storm run\"", text);
            Assert.DoesNotContain("<Definition", text);
            // The surface name passed to ExportDTM is the name the exported file lists.
            Assert.Equal(new[] { "Design" }, provider.GetDTMNames(exported).Select(s => s.Name).ToArray());
        }

        // The export path of a terrain: the provider hands it to the LandXML library (004), which writes
        // the points the terrain holds (northing easting elevation); the surface reads back with them.
        [Fact]
        public void LandXMLProviderExportsTheTerrainsPoints()
        {
            DTMImportExportProvider provider = DTMImportExportManager.Instance.GetProvider("LandXML");
            DTM dtm = new DTM();
            // The points are x (easting), y (northing) and z (elevation).
            dtm.AddPoints(new[] { new DPoint3d(100, 200, 10), new DPoint3d(110, 200, 11), new DPoint3d(100, 215, 12.5) });
            string exported = Path.Combine(Folder(), "points.xml");
            // Prepares the export settings for this file, which stay at their defaults here.
            provider.GetExportProperties(exported);
            provider.ExportDTM(dtm, exported, "Ground", false, FileUnits.Feet);

            // The third point (100, 200 + 15, 12.5) is written northing first, as "215 100 12.5",
            // with id 3 from its position.
            Assert.Contains("<P id=\"3\">215 100 12.5</P>", File.ReadAllText(exported));
            DTM again = provider.ImportDTM(provider.GetDTMNames(exported).Single());
            // The three exported points come back as three vertices.
            Assert.Equal(3, again.VerticesCount);
        }
    }
}
