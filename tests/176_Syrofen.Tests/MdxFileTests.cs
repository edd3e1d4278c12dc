/*
 * Tests the MDX element model in two ways. The first test fills a Pipe with values, child nodes
 * and an area holding two coordinates, saves it to a temp .mdx file, reads it back through MDXFile
 * and checks both stored and derived values; the file is removed in finally. The second builds a
 * Site tree from hand-made XML with PersistenceHelpers.PopulateSchemaDefFromXml. It checks that
 * attribute text is read as typed values, that unknown attributes are kept and that control and
 * storage choices resolve by element name.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syrofen.FenleLix.Domain;
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.FenleLix.Domain.MDX.Controls;
using Syrofen.FenleLix.Domain.Xml;
using Xunit;

namespace Syrofen.FenleLix.Tests
{
    /// <summary>
    /// The MDX file (the exchange file of the FenleLix export and import) written through its element
    /// model and read back, as the MDX export processor fills it and the importer reads it.
    /// </summary>
    public class MdxFileTests
    {
        [Fact]
        public void PipesWrittenToAnMdxFileAreReadBackWithTheirTypedValuesAndEnds()
        {
            // A random name under the temp folder; the finally block deletes the file even when an
            // assertion fails.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".mdx");
            try
            {
                MDXFile file = new MDXFile();
                Pipe pipe = new Pipe();
                // As FenleLixDataToFenleLixMDXFileProcessor sets them: the barrel count as the
                // section type, whole millimetres as the diameter.
                pipe.SetValue("Index", 0);
                // Written as the double 1.002 and expected back as label "1.002", branch 1 and
                // index 2 on the branch.
                pipe.SetValue("PipeNumber", 1.002);
                pipe.SetValue("Diameter", 450);
                // With USIL 10.25 and Fall 0.45, the downstream invert is expected to be 10.25 −
                // 0.45 = 9.8, compared to 10 decimal places below.
                pipe.SetValue("USIL", 10.25);
                pipe.SetValue("Fall", 0.45);
                // The integer 1 is expected back as SectionTypesEnum.DoublePipe.
                pipe.SetValue("SectionType", 1);
                // Only Area is flagged as user-specified; USIL is expected to read back false.
                pipe.GetChild("UserSpecified")["Area"] = true;
                MDXNode upstream = (MDXNode)pipe.GetChild("USManhole");
                upstream.SetElementValue("Name", "MH-1");
                // Connection 1 is expected back as ManholeConnectionTypesEnum.SealedManhole.
                upstream.SetElementValue("Connection", 1);
                pipe.GetChild("DSManhole").SetElementValue("Name", "MH-2");
                // ApplyNewElement adds a child and returns it; the cast gives the concrete Area,
                // whose Coordinates child receives two points in order.
                Area area = (Area)((Areas)pipe.GetChild("Areas")).ApplyNewElement();
                GISCoordinate2Ds coordinates = (GISCoordinate2Ds)area.GetChild("Coordinates");
                coordinates.ApplyNewElement().SetElementValue("Easting", 100.5);
                coordinates.ApplyNewElement().SetElementValue("Easting", 101.5);
                file.AddPipe(pipe);
                file.Save(path);

                // Single() fails unless exactly one pipe is read back.
                IPipe read = new MDXFile(path).Pipes.Single();
                Pipe readPipe = Assert.IsType<Pipe>(read);
                Assert.Equal("1.002", readPipe.Label);
                Assert.Equal(1, read.BranchID);
                Assert.Equal(2, read.PipeIndexOnBranch);
                Assert.Equal(450, read.GetValueForField("Diameter"));
                Assert.Equal(9.8, readPipe.DownStreamInvert, 10);
                Assert.Equal(SectionTypesEnum.DoublePipe, read.GetValueForField("SectionType"));
                Assert.Equal(true, readPipe.GetChild("UserSpecified")["Area"]);
                Assert.Equal(false, readPipe.GetChild("UserSpecified")["USIL"]);
                Assert.Equal("MH-1", read.StartNode);
                Assert.Equal("MH-2", read.StopNode);
                Assert.Equal(ManholeConnectionTypesEnum.SealedManhole, readPipe.GetChild("USManhole")["Connection"]);
                Element readArea = readPipe.GetChild("Areas").GetChildren().Single();
                Assert.Equal(new[] { 100.5, 101.5 }, readArea.GetChild("Coordinates").GetChildren().Select(c => (double)c["Easting"]));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ANodesStorageAndControlChoicesAndOptionalRainfallAreReadByTheirElementNames()
        {
            // One network N1 with design criteria (Cv and FSR rainfall) and one pipe carrying an
            // extra "Unknown" attribute. The upstream manhole has a V-notch weir control and a
            // tank whose depth-area rows are (0, 40) and (1, 64); the downstream manhole has a
            // Siphon control and no storage.
            XElement xml = new XElement("Site",
                new XElement("Networks",
                    new XElement("Network", new XAttribute("Name", "N1"),
                        new XElement("DesignCriteria", new XAttribute("Cv", "0.75"),
                            new XElement("FSRRainfall", new XAttribute("M5-60", "20"), new XAttribute("Region", "Scotland and Ireland"))),
                        new XElement("Pipes",
                            new XElement("Pipe", new XAttribute("PipeNumber", "2.000"), new XAttribute("Unknown", "kept"),
                                new XElement("USManhole", new XAttribute("Name", "P1"),
                                    new XElement("OnlineControl", new XElement("V-NotchWeir", new XAttribute("Angle", "90"))),
                                    new XElement("StorageStructure", new XElement("TankOrPond", new XAttribute("InvertLevel", "5.5"),
                                        new XElement("DepthAreas",
                                            new XElement("DepthArea", new XAttribute("Depth", "0"), new XAttribute("Area", "40")),
                                            new XElement("DepthArea", new XAttribute("Depth", "1"), new XAttribute("Area", "64")))))),
                                new XElement("DSManhole", new XAttribute("Name", "P2"),
                                    new XElement("OnlineControl", new XElement("Siphon"))))))));

            Site site = new Site();
            PersistenceHelpers.PopulateSchemaDefFromXml(site, xml);

            Element network = site.GetChild("Networks").GetChildren().Single();
            Assert.Equal("N1", network.Label);
            Element criteria = network.GetChild("DesignCriteria");
            // The attribute text "0.75" is read as the double 0.75.
            Assert.Equal(0.75, criteria["Cv"]);
            Assert.True(criteria.ContainsChildOfType("FSRRainfall"));
            Assert.Equal(20.0, criteria.GetChild("FSRRainfall")["M5-60"]);

            Pipe pipe = (Pipe)network.GetChild("Pipes").GetChildren().Single();
            Assert.Equal("kept", pipe["Unknown"]);
            // USIL is absent from the XML, yet it reads as 0.0.
            Assert.Equal(0.0, pipe["USIL"]);
            MDXNode pond = (MDXNode)pipe.GetChild("USManhole");
            Assert.True(pond.IsAPond());
            // The largest of the two depth-area areas, 40 and 64, is expected.
            Assert.Equal(64.0, ((StorageStructure)pond.GetChild("StorageStructure")).GetMaxAreaInSquareMeters());
            OnlineControl control = (OnlineControl)pond.GetChild("OnlineControl");
            Assert.Equal(90.0, Assert.IsType<ControlVNotchWeir>(control.GetCurrentChoice())["Angle"]);
            // A control the program does not model is kept as an unsupported one; a node without a
            // storage choice is no pond.
            MDXNode manhole = (MDXNode)pipe.GetChild("DSManhole");
            Assert.IsType<UnsupportedControlStructure>(((OnlineControl)manhole.GetChild("OnlineControl")).GetCurrentChoice());
            Assert.False(manhole.IsAPond());

            // Choosing another storage replaces the first choice.
            StorageStructure storage = (StorageStructure)pond.GetChild("StorageStructure");
            // Asking for the CircularPipe choice returns a StructurePipe, and the child count of 1
            // shows that it replaced the tank rather than being added beside it.
            Assert.IsType<StructurePipe>(storage.GetChoiceItem("CircularPipe"));
            Assert.Equal(1, storage.ChildCount);
        }
    }
}
