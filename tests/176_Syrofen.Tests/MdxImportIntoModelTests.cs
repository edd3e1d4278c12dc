/*
 * Builds small MDX files in the temp directory, maps each one with MDXToBentleyFileMapper into a
 * BentleyData, writes that with BentleyDataWriter into a newly created storm-sewer data source,
 * and reads the stored values back. Reads go through unitized fields whose working unit is set
 * first, so each assertion compares numbers in a known unit. One test also exports the written
 * model with FenleLixMDXFileExporter and imports the result into a second model, checking that
 * conduits and manholes keep their values. The order in every test is: make the file, create the
 * model, convert, write, then read. The instance's file paths and the two data sources are shared
 * with Dispose, which closes the sources and deletes the files.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;
using Syrofen.FenleLix.Maps.MDXToBentley;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Data;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Export.MDX;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.FenleLix.Tests
{
    /// <summary>
    /// The MDX import as the FenleLix import action runs it for an ".mdx" file: the file mapped to the
    /// storm-sewer-side element model (MDXToBentleyFileMapper) and written (BentleyDataWriter) into a new
    /// storm-sewer model (139), whose conduits and catchments are read back; and the MDX export as the
    /// export command runs it (FenleLixMDXFileExporter over MDDataLoaderFactory) of such a model, imported again.
    /// </summary>
    public class MdxImportIntoModelTests : IDisposable
    {
        /// <summary>
        /// Each path gets a new GUID, so every test instance has its own four files and no test
        /// reads another's leftovers.
        /// </summary>
        private readonly string mdxFile = Path.Combine(Path.GetTempPath(), "net176-" + Guid.NewGuid().ToString("N") + ".mdx");
        private readonly string exportedFile = Path.Combine(Path.GetTempPath(), "net176-" + Guid.NewGuid().ToString("N") + ".mdx");
        /// <summary>
        /// Backs `source`, the model each test writes into; secondModelFile backs `secondSource`,
        /// which only the export round trip creates.
        /// </summary>
        private readonly string modelFile = Path.Combine(Path.GetTempPath(), "net176-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly string secondModelFile = Path.Combine(Path.GetTempPath(), "net176-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// Both stay null until a model is made on them, and Dispose skips the ones that stay null.
        /// </summary>
        private StormSewerDataSource source, secondSource;

        /// <summary>
        /// Runs after each test, whether it passed or failed.
        /// </summary>
        public void Dispose()
        {
            // Closes the open sources before their files are deleted below.
            foreach (StormSewerDataSource s in new[] { source, secondSource })
                if (s != null && s.IsOpen())
                    s.Close();
            // The File.Exists check covers files a test never made, such as exportedFile outside
            // the round trip or mdxFile when a test fails before saving it.
            foreach (string f in new[] { mdxFile, exportedFile, modelFile, secondModelFile })
                if (File.Exists(f))
                    File.Delete(f);
        }

        /// <summary>
        /// Creates the file, opens it and adds the storm-sewer data set type inside a schema edit,
        /// in that order, so StormSewerDomainDataSet is usable once this returns. The source it
        /// returns is still open, and the caller must keep it so that Dispose can close it.
        /// </summary>
        private static StormSewerDataSource NewModel(string file)
        {
            StormSewerDataSource s = new StormSewerDataSource();
            s.SetConnectionProperty(ConnectionProperty.FileName, file);
            s.Create();
            s.Open();
            s.BeginSchemaEdit();
            s.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            s.EndSchemaEdit();
            return s;
        }

        /// <summary>
        /// Keeps the source in `source` so that Dispose closes it, and hands back only its data
        /// set.
        /// </summary>
        private IDomainDataSet NewModel()
        {
            source = NewModel(modelFile);
            return source.StormSewerDomainDataSet;
        }

        /// <summary>The made MDX file: two pipes from MH-1 through MH-2 to the outfall OUT-1.</summary>
        private void MakeMdxFile()
        {
            // Pipe 1.001 has USIL 10.0 and Fall 0.3, so its downstream invert is 10.0 - 0.3 = 9.7,
            // the value the tests expect. Its DSPipeIndex of 0 leaves it with no downstream pipe,
            // so its end becomes the outfall. MH-2 is the downstream manhole of the first pipe and
            // the upstream manhole of the second.
            new XElement("FenleLix",
                new XElement("Site",
                    new XElement("Networks",
                        new XElement("Network", new XAttribute("Name", "N1"),
                            new XElement("Pipes",
                                new XElement("Pipe", new XAttribute("PipeNumber", "1.000"), new XAttribute("Length", "40"),
                                    new XAttribute("Diameter", "300"), new XAttribute("USIL", "10.5"), new XAttribute("Fall", "0.4"),
                                    new XAttribute("DSPipeIndex", "2"),
                                    Manhole("USManhole", "MH-1", 100, 12), Manhole("DSManhole", "MH-2", 140, 11.8)),
                                new XElement("Pipe", new XAttribute("PipeNumber", "1.001"), new XAttribute("Length", "30"),
                                    new XAttribute("Diameter", "375"), new XAttribute("USIL", "10.0"), new XAttribute("Fall", "0.3"),
                                    new XAttribute("DSPipeIndex", "0"),
                                    Manhole("USManhole", "MH-2", 140, 11.8), Manhole("DSManhole", "OUT-1", 170, 11))))))).Save(mdxFile);
        }

        /// <summary>
        /// Only the element name (USManhole or DSManhole), the name, the easting and the cover
        /// level vary. The northing is always 50 and the diameter always 1200.
        /// </summary>
        private static XElement Manhole(string element, string name, double easting, double cover)
        {
            return new XElement(element, new XAttribute("Name", name), new XAttribute("Easting", easting),
                new XAttribute("Northing", "50"), new XAttribute("CoverLevel", cover), new XAttribute("Diameter", "1200"));
        }

        /// <summary>
        /// Looks the field up in the "Physical" group of the given element type's manager and sets
        /// its working unit before reading. Because of that, GetValue returns the value in that
        /// unit, for example a diameter in millimetres and an invert in metres.
        /// </summary>
        private static double Physical(IDomainDataSet dataSet, DomainElementType type, string field, int id, UnitConversionManager.UnitIndex unit)
        {
            IField f = dataSet.DomainElementManager((int)type).DomainElementField(field, "Physical");
            ((IUnitizedField)f).WorkingUnitIndex = unit;
            return Convert.ToDouble(f.GetValue(id));
        }

        [Fact]
        public void AnMdxFileImportedIntoANewModelGivesItsConduitsSizesInvertsAndLengths()
        {
            // Writes the two-pipe file to mdxFile.
            MakeMdxFile();

            IDomainDataSet dataSet = NewModel();
            // The mapper reads the file into the element model, and WriteData then puts those
            // elements into the new data set.
            BentleyData data = new MDXToBentleyFileMapper().ConvertFile(mdxFile);
            new BentleyDataWriter().WriteData(data, dataSet);

            IDomainElementManager conduits = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            Assert.Equal(2, conduits.Count);
            // The ID is taken from the mapped conduit after WriteData and used to read the model,
            // so the check relies on the written element having that same ID.
            int second = data.Conduits.Single(c => c.Label == "Pipe 1.001").ID;
            Assert.Equal("Pipe 1.001", conduits.ModelingElementField("Label").GetValue(second));
            // The pipe's Diameter attribute, 375, read back in millimetres.
            Assert.Equal(375.0, Physical(dataSet, DomainElementType.ConduitElementManager, "ConduitDiameter", second, UnitConversionManager.UnitIndex.Millimeters), 6);
            Assert.Equal(10.0, Physical(dataSet, DomainElementType.ConduitElementManager, "Physical_UpstreamInvert", second, UnitConversionManager.UnitIndex.Meters), 6);
            // 10.0 - 0.3 = 9.7: the downstream invert is derived from USIL less Fall, since the
            // file gives no downstream invert.
            Assert.Equal(9.7, Physical(dataSet, DomainElementType.ConduitElementManager, "Physical_DownstreamInvert", second, UnitConversionManager.UnitIndex.Meters), 6);
            // The pipe's Length attribute, 30 m, becomes the user-defined length.
            Assert.Equal(30.0, Physical(dataSet, DomainElementType.ConduitElementManager, "Physical_UserDefinedLength", second, UnitConversionManager.UnitIndex.Meters), 6);
        }
    
        [Fact]
        public void APipesOwnAreaImportedIntoANewModelIsACatchmentDrainingToItsUpstreamManhole()
        {
            // A single pipe with Area 0.04 marked as user-specified and TimeOfEntry 4; it has no
            // Length attribute.
            new XElement("FenleLix",
                new XElement("Site",
                    new XElement("Networks",
                        new XElement("Network", new XAttribute("Name", "N1"),
                            new XElement("Pipes",
                                new XElement("Pipe", new XAttribute("PipeNumber", "1.000"), new XAttribute("Diameter", "225"),
                                    new XAttribute("USIL", "10"), new XAttribute("Fall", "0.2"), new XAttribute("DSPipeIndex", "0"),
                                    new XAttribute("Area", "0.04"), new XAttribute("TimeOfEntry", "4"), new XAttribute("IF", "0.9"),
                                    new XElement("UserSpecified", new XAttribute("Area", "true")),
                                    Manhole("USManhole", "MH-1", 100, 12), Manhole("DSManhole", "OUT-1", 130, 11))))))).Save(mdxFile);

            IDomainDataSet dataSet = NewModel();
            BentleyData data = new MDXToBentleyFileMapper().ConvertFile(mdxFile);
            new BentleyDataWriter().WriteData(data, dataSet);

            IDomainElementManager catchments = dataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            // Assert.Single both checks that exactly one catchment was mapped and returns it, and
            // its ID addresses the written element.
            int catchment = Assert.Single(data.Catchments).ID;
            Assert.Equal(1, catchments.Count);
            // The catchment drains to the pipe's start node, the upstream manhole MH-1.
            Assert.Equal(data.Conduits.Single().StartNode.ID, Convert.ToInt32(catchments.DomainElementField("Hydrologic_OutflowNode", "Hydrologic").GetValue(catchment)));
            IField area = catchments.DomainElementField("Hydrologic_Area", "Hydrologic");
            ((IUnitizedField)area).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hectares;
            // The Area attribute, read in hectares, comes back unchanged as 0.04.
            Assert.Equal(0.04, Convert.ToDouble(area.GetValue(catchment)), 6);
            IField tc = catchments.DomainElementField("Hydrologic_TimeOfConcentration", "Hydrologic");
            ((IUnitizedField)tc).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            // The pipe's TimeOfEntry of 4, read in minutes, becomes the catchment's time of
            // concentration.
            Assert.Equal(4.0, Convert.ToDouble(tc.GetValue(catchment)), 6);
        }

        [Fact]
        public void AModelExportedToMdxAndImportedIntoANewModelKeepsItsConduits()
        {
            // The first model is written from the two-pipe file, exactly as in the first test.
            MakeMdxFile();
            IDomainDataSet model = NewModel();
            BentleyData data = new MDXToBentleyFileMapper().ConvertFile(mdxFile);
            new BentleyDataWriter().WriteData(data, model);

            // The export as the program's export command runs it for an MDX file with the pipes numbered
            // from their labels: the network's conduits, down to its outfall.
            int outfall = data.Nodes.Single(n => n.ItemType == "Outfall").ID;
            // Reads from the model's active scenario.
            MDDataLoaderFactory factory = new MDDataLoaderFactory(model, model.ScenarioManager.ActiveScenarioID, false, false);
            // Export returns true on success. The label selector strips the five-character "Pipe "
            // prefix, so "Pipe 1.001" is exported as pipe number 1.001, and the outfall's ID marks
            // where the network ends.
            Assert.True(new FenleLixMDXFileExporter(factory).Export(exportedFile, data.Conduits.Select(c => c.ID), outfall,
                new FenleLixBranchManagerWithPipeSort(), conduit => conduit.Label.Substring("Pipe ".Length)));

            // The second model goes in `secondSource` so that Dispose closes it as well.
            secondSource = NewModel(secondModelFile);
            IDomainDataSet back = secondSource.StormSewerDomainDataSet;
            BentleyData backData = new MDXToBentleyFileMapper().ConvertFile(exportedFile);
            new BentleyDataWriter().WriteData(backData, back);

            // The labels are sorted, so the check does not depend on the order of the mapped
            // conduits.
            Assert.Equal(new[] { "Pipe 1.000", "Pipe 1.001" }, backData.Conduits.Select(c => c.Label).OrderBy(l => l));
            int second = backData.Conduits.Single(c => c.Label == "Pipe 1.001").ID;
            // These are the same values as a direct import gives: 375 mm, 10.0, 9.7 and 30 m. The
            // export therefore kept the diameter, USIL, Fall and Length.
            Assert.Equal(375.0, Physical(back, DomainElementType.ConduitElementManager, "ConduitDiameter", second, UnitConversionManager.UnitIndex.Millimeters), 6);
            Assert.Equal(10.0, Physical(back, DomainElementType.ConduitElementManager, "Physical_UpstreamInvert", second, UnitConversionManager.UnitIndex.Meters), 6);
            Assert.Equal(9.7, Physical(back, DomainElementType.ConduitElementManager, "Physical_DownstreamInvert", second, UnitConversionManager.UnitIndex.Meters), 6);
            Assert.Equal(30.0, Physical(back, DomainElementType.ConduitElementManager, "Physical_UserDefinedLength", second, UnitConversionManager.UnitIndex.Meters), 6);
            // The manholes keep their cover level (metres), diameter (millimetres) and place (metres).
            int mh1 = backData.Nodes.Single(n => n.Label == "MH-1").ID;
            // MH-1's CoverLevel, 12, becomes its ground elevation.
            Assert.Equal(12.0, Physical(back, DomainElementType.ManholeElementManager, "Physical_GroundElevation", mh1, UnitConversionManager.UnitIndex.Meters), 6);
            Assert.Equal(1200.0, Physical(back, DomainElementType.ManholeElementManager, "CircularStructureType_Diameter", mh1, UnitConversionManager.UnitIndex.Millimeters), 6);
            // The place is read from the geometry field, whose unit is set to metres like the
            // physical fields.
            IField geometry = back.DomainElementManager((int)DomainElementType.ManholeElementManager).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            ((IUnitizedField)geometry).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            // MH-1's Easting of 100 m, read back as the point's X.
            Assert.Equal(100.0, ((GeometryPoint)geometry.GetValue(mh1)).X, 6);
        }

        [Fact]
        public void AnMdxFileWithFsrRainfallImportedIntoANewModelGivesAUkStandardStormEventGroup()
        {
            // A one-pipe network whose design criteria hold FSR rainfall: M5-60 20, ratio R 0.4,
            // return period 30 and a named region.
            new XElement("FenleLix",
                new XElement("Site",
                    new XElement("Networks",
                        new XElement("Network", new XAttribute("Name", "N1"),
                            new XElement("DesignCriteria",
                                new XElement("FSRRainfall", new XAttribute("M5-60", "20"), new XAttribute("RatioR", "0.4"),
                                    new XAttribute("ReturnPeriod", "30"), new XAttribute("Region", "Scotland and Ireland"))),
                            new XElement("Pipes",
                                new XElement("Pipe", new XAttribute("PipeNumber", "1.000"), new XAttribute("Diameter", "225"),
                                    new XAttribute("USIL", "10"), new XAttribute("Fall", "0.2"), new XAttribute("DSPipeIndex", "0"),
                                    Manhole("USManhole", "MH-1", 100, 12), Manhole("DSManhole", "OUT-1", 130, 11))))))).Save(mdxFile);

            IDomainDataSet dataSet = NewModel();
            BentleyData data = new MDXToBentleyFileMapper().ConvertFile(mdxFile);
            new BentleyDataWriter().WriteData(data, dataSet);

            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            // The one mapped rainfall becomes the one storm event group, and its ID is used to
            // read the group's fields.
            int group = Assert.Single(data.RainfallData).ID;
            Assert.Equal(1, groups.Count);
            IUnitizedField r = (IUnitizedField)groups.SupportElementField("UKStandardType_R");
            // R is a ratio, so it is read in the unitless unit.
            r.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            Assert.Equal(0.4, r.GetDoubleValue(group), 6);
            // M5-60 is a depth in millimetres, as 202's UK standard IDF code reads it.
            IUnitizedField m560 = (IUnitizedField)groups.SupportElementField("UKStandardType_M560");
            m560.WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
            Assert.Equal(20.0, m560.GetDoubleValue(group), 6);
            // The region attribute is stored as location 1.
            Assert.Equal(1, Convert.ToInt32(groups.SupportElementField("UKStandardLocation").GetValue(group)));
        }
}
}
