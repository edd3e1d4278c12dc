/*
 * Tests the LandXml singleton directly: it lists surfaces, imports chosen or all surfaces with the
 * file's units, and exports a terrain that imports again. Each file sits in a shared temp folder.
 * ImportDefinitions is static, so it is shared by every user of the class, and the test that
 * changes it puts it back to true in finally.
 */
using System;
using System.IO;
using Xunit;
namespace Bentley.Civil.LandXml.Tests
{
    using DTM = Bentley.Civil.DTM.DTM;

    public class LandXmlTests
    {
        private static string Folder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "004_LandXmlTests");
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void ImportNamedSurfacesReadsTheChosenSurfaceAndTheFileUnits()
        {
            string file = Path.Combine(Folder(), "two surfaces.xml");
            File.WriteAllText(file,
                "<?xml version=\"1.0\"?>\n<LandXML version=\"1.2\">\n" +
                "  <Units><Imperial linearUnit=\"USSurveyFoot\" /></Units>\n" +
                "  <Surfaces>\n" +
                "    <Surface name=\"Existing\"><Definition surfType=\"TIN\" /></Surface>\n" +
                "    <Surface name=\"Design\"><Definition surfType=\"TIN\" /></Surface>\n" +
                "  </Surfaces>\n</LandXML>\n");
            LandXml landXml = LandXml.GetInstance();

            // Names come in file order.
            Assert.Equal(new[] { "Existing", "Design" }, landXml.ListSurfaces(file));
            bool isMetric;
            string unit;
            DTM[] dtms = landXml.ImportNamedSurfaces(file, new[] { "Design" }, out isMetric, out unit);
            Assert.Single(dtms);
            // "Design", the second surface in the file, comes with handle 2.
            Assert.Equal(new IntPtr(2), dtms[0].ExternalHandle);
            // USSurveyFoot under Imperial reports not metric, with the library's US survey foot
            // unit name.
            Assert.False(isMetric);
            Assert.Equal(LandXml.UnitImperialUSSurveyFoot, unit);
            // ImportSurfaces takes every surface in the file, here 2.
            Assert.Equal(2, landXml.ImportSurfaces(file).Length);

            // A missing file throws rather than returning an empty array, and the message begins
            // "Unable to load the file".
            InvalidOperationException missing = Assert.Throws<InvalidOperationException>(() => landXml.ImportSurfaces(Path.Combine(Folder(), "none.xml")));
            Assert.StartsWith("Unable to load the file", missing.Message);
        }

        /// <summary>
        /// A surface's points are its definition: chosen without definitions, the surface comes
        /// without them (the choice is sent to the library for each surface chosen).
        /// </summary>
        [Fact]
        public void ImportNamedSurfacesWithoutDefinitionsGivesTheSurfaceWithoutItsPoints()
        {
            string file = Path.Combine(Folder(), "points.xml");
            File.WriteAllText(file,
                "<?xml version=\"1.0\"?>\n<LandXML version=\"1.2\">\n  <Surfaces>\n    <Surface name=\"Ground\"><Definition surfType=\"TIN\"><Pnts>\n" +
                "      <P id=\"1\">0 0 10</P>\n      <P id=\"2\">0 5 11</P>\n      <P id=\"3\">5 0 12</P>\n" +
                "    </Pnts></Definition></Surface>\n  </Surfaces>\n</LandXML>\n");
            LandXml landXml = LandXml.GetInstance();
            bool isMetric;
            string unit;
            try
            {
                LandXml.ImportDefinitions = false;
                // With definitions off the surface has 0 vertices; with them on, its three P
                // elements give 3.
                Assert.Equal(0, landXml.ImportNamedSurfaces(file, new[] { "Ground" }, out isMetric, out unit)[0].VerticesCount);
                LandXml.ImportDefinitions = true;
                Assert.Equal(3, landXml.ImportNamedSurfaces(file, new[] { "Ground" }, out isMetric, out unit)[0].VerticesCount);
            }
            finally
            {
                // Restores the static switch so later tests never import without definitions.
                LandXml.ImportDefinitions = true;
            }
        }

        [Fact]
        public void ExportDTMWritesASurfaceThatImportFindsAgain()
        {
            string file = Path.Combine(Folder(), "export.xml");
            LandXml landXml = LandXml.GetInstance();

            Assert.True(landXml.ExportDTMWithIncFeatureTinOptionsIsAvailable());
            // The surface name holds an &, which must survive being written as XML for the
            // reimport below to find it; true and UnitMetricMeter give a metric file.
            landXml.ExportDTM(new DTM(), "Ground & kerbs", file, "Storm", "Terrain", "1.2", "Syrofen", true, LandXml.UnitMetricMeter, true, false);

            bool isMetric;
            string unit;
            Assert.Single(landXml.ImportNamedSurfaces(file, new[] { "Ground & kerbs" }, out isMetric, out unit));
            Assert.True(isMetric);
            Assert.Equal("meter", unit);
            // The target folder does not exist, so this shorter export overload throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => landXml.ExportDTM(new DTM(), Path.Combine(Folder(), "no folder", "x.xml"), "p", "d", "1.2", true));
        }
    }
}
