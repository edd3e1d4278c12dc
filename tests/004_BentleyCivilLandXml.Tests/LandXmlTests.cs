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

            Assert.Equal(new[] { "Existing", "Design" }, landXml.ListSurfaces(file));
            bool isMetric;
            string unit;
            DTM[] dtms = landXml.ImportNamedSurfaces(file, new[] { "Design" }, out isMetric, out unit);
            Assert.Single(dtms);
            Assert.Equal(new IntPtr(2), dtms[0].ExternalHandle);
            Assert.False(isMetric);
            Assert.Equal(LandXml.UnitImperialUSSurveyFoot, unit);
            Assert.Equal(2, landXml.ImportSurfaces(file).Length);

            InvalidOperationException missing = Assert.Throws<InvalidOperationException>(() => landXml.ImportSurfaces(Path.Combine(Folder(), "none.xml")));
            Assert.StartsWith("Unable to load the file", missing.Message);
        }

        [Fact]
        public void ExportDTMWritesASurfaceThatImportFindsAgain()
        {
            string file = Path.Combine(Folder(), "export.xml");
            LandXml landXml = LandXml.GetInstance();

            Assert.True(landXml.ExportDTMWithIncFeatureTinOptionsIsAvailable());
            landXml.ExportDTM(new DTM(), "Ground & kerbs", file, "Storm", "Terrain", "1.2", "Syrofen", true, LandXml.UnitMetricMeter, true, false);

            bool isMetric;
            string unit;
            Assert.Single(landXml.ImportNamedSurfaces(file, new[] { "Ground & kerbs" }, out isMetric, out unit));
            Assert.True(isMetric);
            Assert.Equal("meter", unit);
            Assert.Throws<InvalidOperationException>(() => landXml.ExportDTM(new DTM(), Path.Combine(Folder(), "no folder", "x.xml"), "p", "d", "1.2", true));
        }
    }
}
