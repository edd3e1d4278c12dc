/*
 * Maps hand-made MDX files with MDXToBentleyFileMapper and checks the resulting element model
 * directly, without writing it into a data set. The tests cover pipe labels, manholes shared
 * between pipes, outfalls at the end of the network, inverts derived from USIL, Fall and
 * ConnectionHeight, and geometry converted from metres to feet. They also cover catchments built
 * from a pipe's own area, Cv taken from each network's design criteria, and FSR rainfall. Every
 * test saves to the same per-instance temp file, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Maps.MDXToBentley;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.FenleLix.Tests
{
    /// <summary>
    /// The MDX import as the FenleLix import action runs it for an ".mdx" file: the file mapped to the
    /// storm-sewer-side element model (MDXToBentleyFileMapper). Writing that model into a storm-sewer
    /// model (BentleyDataWriter) is tested in MdxImportIntoModelTests.
    /// </summary>
    public class MdxImportTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance, so no two tests share the file.
        /// </summary>
        private readonly string mdxFile = Path.Combine(Path.GetTempPath(), "net176-" + Guid.NewGuid().ToString("N") + ".mdx");

        public void Dispose()
        {
            // The file only exists if the test got as far as saving it.
            if (File.Exists(mdxFile))
                File.Delete(mdxFile);
        }

        /// <summary>
        /// Northing is fixed at 50 and diameter at 1200; the eastings chosen by each test are what
        /// the geometry checks trace.
        /// </summary>
        private static XElement Manhole(string element, string name, double easting, double cover)
        {
            return new XElement(element, new XAttribute("Name", name), new XAttribute("Easting", easting),
                new XAttribute("Northing", "50"), new XAttribute("CoverLevel", cover), new XAttribute("Diameter", "1200"));
        }

        [Fact]
        public void TwoPipesFromAnMdxFileMapToConduitsBetweenManholesAndAnOutfall()
        {
            // Only the first pipe has ConnectionHeight (150), which lowers its upstream manhole's
            // invert below the pipe's USIL.
            new XElement("FenleLix",
                new XElement("Site",
                    new XElement("Networks",
                        new XElement("Network", new XAttribute("Name", "N1"),
                            new XElement("Pipes",
                                new XElement("Pipe", new XAttribute("PipeNumber", "1.000"), new XAttribute("Length", "40"),
                                    new XAttribute("Diameter", "300"), new XAttribute("USIL", "10.5"), new XAttribute("Fall", "0.4"),
                                    new XAttribute("ConnectionHeight", "150"), new XAttribute("DSPipeIndex", "2"),
                                    Manhole("USManhole", "MH-1", 100, 12), Manhole("DSManhole", "MH-2", 140, 11.8)),
                                new XElement("Pipe", new XAttribute("PipeNumber", "1.001"), new XAttribute("Length", "30"),
                                    new XAttribute("Diameter", "375"), new XAttribute("USIL", "10.0"), new XAttribute("Fall", "0.3"),
                                    new XAttribute("DSPipeIndex", "0"),
                                    Manhole("USManhole", "MH-2", 140, 11.8), Manhole("DSManhole", "OUT-1", 170, 11))))))).Save(mdxFile);

            // The mapper is kept in a variable because its notifications are read after the
            // conversion.
            MDXToBentleyFileMapper mapper = new MDXToBentleyFileMapper();
            BentleyData data = mapper.ConvertFile(mdxFile);

            // The labels are sorted, so the order in which conduits are mapped does not matter.
            Assert.Equal(new[] { "Pipe 1.000", "Pipe 1.001" }, data.Conduits.Select(c => c.Label).OrderBy(l => l));
            // MH-2 ends the first pipe and starts the second: one manhole, met twice; the outfall is named as one.
            Assert.Equal(new[] { "MH-1", "MH-2", "Outfall-OUT-1" }, data.Nodes.Select(n => n.Label).OrderBy(l => l));
            // Each conduit is found by its label rather than by its position in the list.
            Conduit first = data.Conduits.Single(c => c.Label == "Pipe 1.000");
            Conduit second = data.Conduits.Single(c => c.Label == "Pipe 1.001");
            // Assert.Same requires the very same node object, not just an equal copy, so both
            // pipes really connect at MH-2.
            Assert.Same(first.StopNode, second.StartNode);
            Assert.Equal("Manhole", first.StartNode.ItemType);
            // The upstream manhole's invert is the pipe's upstream invert less its connection height (150 mm).
            Assert.Equal(10.35, (double)first.StartNode["Physical_InvertElevation"], 6);
            // The downstream end of the pipe without a downstream pipe is an outfall at the pipe's downstream invert.
            Assert.Equal("Outfall", second.StopNode.ItemType);
            // 10.0 - 0.3 = 9.7. Because the value comes from a subtraction, it is compared to six
            // decimals, like the 10.35 above (10.5 - 0.150).
            Assert.Equal(9.7, (double)second.StopNode["Physical_InvertElevation"], 6);
            // 375, 30 and 10.0 are the attributes as given in the file, with no arithmetic
            // involved.
            Assert.Equal(375.0, second["ConduitDiameter"]);
            Assert.Equal(30.0, second["Physical_UserDefinedLength"]);
            Assert.Equal(1, second["Physical_NumberOfBarrels"]);
            Assert.Equal(10.0, second["Physical_UpstreamInvert"]);
            Assert.Equal(9.7, (double)second["Physical_DownstreamInvert"], 6);
            // The conduit's geometry runs from its start to its stop manhole, in the data set's feet.
            GeometryPoint[] geometry = (GeometryPoint[])second["HMIGeometry"];
            // Start point MH-2 at easting 140 m and stop point OUT-1 at 170 m, each divided by
            // 0.3048 to get feet: about 459.32 ft and 557.74 ft.
            Assert.Equal(140 / 0.3048, geometry[0].X, 6);
            Assert.Equal(170 / 0.3048, geometry[1].X, 6);
            // No areas and no design criteria: no catchments, no rainfall, nothing to report.
            Assert.Empty(data.Catchments);
            Assert.Empty(data.RainfallData);
            Assert.Empty(mapper.GetNotificationGenerators());
        }

        [Fact]
        public void APipesOwnAreaBecomesASquareCatchmentOnItsUpstreamManholeWithTheNetworksCvAndFsrRainfall()
        {
            // The network's DesignCriteria give Cv 0.75 together with FSR rainfall; the pipe has a
            // user-specified Area of 0.04 and a TimeOfEntry of 4.
            new XElement("FenleLix",
                new XElement("Site",
                    new XElement("Networks",
                        new XElement("Network", new XAttribute("Name", "N1"),
                            new XElement("DesignCriteria", new XAttribute("Cv", "0.75"),
                                new XElement("FSRRainfall", new XAttribute("M5-60", "20"), new XAttribute("RatioR", "0.4"),
                                    new XAttribute("ReturnPeriod", "30"), new XAttribute("Region", "Scotland and Ireland"))),
                            new XElement("Pipes",
                                new XElement("Pipe", new XAttribute("PipeNumber", "1.000"), new XAttribute("Diameter", "225"),
                                    new XAttribute("USIL", "10"), new XAttribute("Fall", "0.2"), new XAttribute("DSPipeIndex", "0"),
                                    new XAttribute("Area", "0.04"), new XAttribute("TimeOfEntry", "4"), new XAttribute("IF", "0.9"),
                                    new XElement("UserSpecified", new XAttribute("Area", "true")),
                                    Manhole("USManhole", "MH-1", 100, 12), Manhole("DSManhole", "OUT-1", 130, 11))))))).Save(mdxFile);

            // There is a single pipe, so Single() below also checks that only one conduit was
            // mapped.
            BentleyData data = new MDXToBentleyFileMapper().ConvertFile(mdxFile);

            Catchment catchment = Assert.Single(data.Catchments);
            // The label is built from the pipe number 1.000.
            Assert.Equal("CM-1.000-1", catchment.Label);
            // The catchment's outflow node is the same object as the pipe's upstream manhole,
            // MH-1.
            Assert.Same(data.Conduits.Single().StartNode, catchment.GetOutflowNode());
            // TimeOfEntry of 4 becomes the time of concentration.
            Assert.Equal(4.0, catchment["Hydrologic_TimeOfConcentration"]);
            // The network's Cv (design criteria) replaces the pipe's own after all its pipes are mapped.
            Assert.Equal(0.75, catchment["Hydrologic_Cv"]);
            // 0.04 ha is a 20 m square running west and north from the manhole, in feet.
            GeometryPoint[] ring = ((GeometryPoint[][])catchment["HMIGeometry"]).Single();
            // 0.04 ha is 400 m², and the square root of 400 is a 20 m side.
            Assert.Equal(4, ring.Length);
            // ring[0] is at MH-1 (easting 100), ring[1] 20 m to the west at 80, and ring[2] 20 m
            // to the north at northing 70. Each is divided by 0.3048 to get feet.
            Assert.Equal(100 / 0.3048, ring[0].X, 6);
            Assert.Equal((100 - 20) / 0.3048, ring[1].X, 6);
            Assert.Equal((50 + 20) / 0.3048, ring[2].Y, 6);

            Rainfall rainfall = Assert.Single(data.RainfallData);
            // The ReturnPeriod attribute (30) becomes the active return event.
            Assert.Equal(30, rainfall.ActiveReturnEvent);
            Assert.Equal(20.0, rainfall["UKStandardType_M560"]);
            Assert.Equal(0.4, rainfall["UKStandardType_R"]);
            // The region named in the file is mapped to location 1.
            Assert.Equal(1, rainfall["UKStandardLocation"]);
        }

        [Fact]
        public void EachNetworksCatchmentsKeepThatNetworksCv()
        {
            // Two networks with different Cv values (0.75 and 0.84), each with one pipe that
            // carries its own area.
            new XElement("FenleLix",
                new XElement("Site",
                    new XElement("Networks", Network("N1", "0.75", "1.000", "MH-1", "OUT-1"), Network("N2", "0.84", "2.000", "MH-2", "OUT-2")))).Save(mdxFile);

            BentleyData data = new MDXToBentleyFileMapper().ConvertFile(mdxFile);

            // Each catchment keeps the Cv of its own network rather than that of the last network
            // mapped, so the replacement is done network by network.
            Assert.Equal(0.75, data.Catchments.Single(c => c.Label == "CM-1.000-1")["Hydrologic_Cv"]);
            Assert.Equal(0.84, data.Catchments.Single(c => c.Label == "CM-2.000-1")["Hydrologic_Cv"]);
        }

        /// <summary>
        /// Builds a one-pipe network whose design criteria carry the given Cv and FSR rainfall. The
        /// pipe's own area makes a catchment whose label is built from the pipe number, so a test
        /// can find each network's catchment by that number.
        /// </summary>
        private static XElement Network(string name, string cv, string pipeNumber, string manhole, string outfall)
        {
            return new XElement("Network", new XAttribute("Name", name),
                new XElement("DesignCriteria", new XAttribute("Cv", cv),
                    new XElement("FSRRainfall", new XAttribute("M5-60", "20"), new XAttribute("RatioR", "0.4"),
                        new XAttribute("ReturnPeriod", "30"), new XAttribute("Region", "Scotland and Ireland"))),
                new XElement("Pipes",
                    new XElement("Pipe", new XAttribute("PipeNumber", pipeNumber), new XAttribute("Diameter", "225"),
                        new XAttribute("USIL", "10"), new XAttribute("Fall", "0.2"), new XAttribute("DSPipeIndex", "0"),
                        new XAttribute("Area", "0.04"), new XAttribute("TimeOfEntry", "4"), new XAttribute("IF", "0.9"),
                        new XElement("UserSpecified", new XAttribute("Area", "true")),
                        Manhole("USManhole", manhole, 100, 12), Manhole("DSManhole", outfall, 130, 11))));
        }
    }
}
