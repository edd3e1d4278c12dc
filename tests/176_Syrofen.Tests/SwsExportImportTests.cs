/*
 * Exercises the SWS export and import around a storm-sewer model kept in a per-instance temp
 * directory. MakeModel builds the two-pipe model by importing a made MDX file, and ExportToSws
 * runs FenleLixSWSFileExporter on it. The export tests then read the SWS file back with
 * FenleLixFileReader, checking the pipes and the SEC file written for a non-circular conduit. The
 * import test does the reverse: it fills FenleLixPipe objects, writes them with
 * FenleLixFileWriter, and imports the file through FenleLixFileImporter into a new model. The
 * importer receives a RealProxy typed as IDomainProject. Dispose closes the model and deletes the
 * directory together with every file written in it.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Xml.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Domain.SEC;
using Syrofen.FenleLix.Domain.SWS;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;
using Syrofen.FenleLix.Maps.MDXToBentley;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Data;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Export.SWS;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Import;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.FenleLix.Tests
{
    /// <summary>
    /// The SWS export as the program's export command runs it (FenleLixSWSFileExporter over an
    /// MDDataLoaderFactory that holds other sections), and the SWS import as the import action runs it
    /// for a file that is not ".mdx" (FenleLixFileImporter into the open project).
    /// </summary>
    public class SwsExportImportTests : IDisposable
    {
        /// <summary>
        /// Every file a test writes (made.mdx, model.sqlite, network.sws, made.sws and any .sec
        /// file) goes under this one GUID-named directory.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "sws176-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Null until NewModel runs, which Dispose checks before closing.
        /// </summary>
        private StormSewerDataSource source;

        public SwsExportImportTests()
        {
            // Created before any test runs, because every helper writes into this directory.
            Directory.CreateDirectory(directory);
        }

        public void Dispose()
        {
            // Closes the model before the recursive delete, because model.sqlite is inside the
            // directory being deleted.
            if (source != null && source.IsOpen())
                source.Close();
            // Recursive, so files a test left in the directory do not stop the delete.
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Each test creates at most one model, so the fixed name model.sqlite does not collide.
        /// </summary>
        private IDomainDataSet NewModel()
        {
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(directory, "model.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            return source.StormSewerDomainDataSet;
        }

        /// <summary>The open project as the import action hands it on: only its data set is read here.</summary>
        private sealed class OpenProject : RealProxy
        {
            /// <summary>
            /// The data set returned for the DomainDataSet getter.
            /// </summary>
            private readonly IDomainDataSet _DataSet;

            /// <summary>
            /// Passing typeof(IDomainProject) to the base constructor is what lets
            /// GetTransparentProxy() be cast to that interface.
            /// </summary>
            public OpenProject(IDomainDataSet dataSet) : base(typeof(IDomainProject)) { _DataSet = dataSet; }

            /// <summary>
            /// Every call made on the proxy lands here.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                // Only the property getter get_DomainDataSet returns the data set; any other call
                // returns null, with no out arguments.
                return new ReturnMessage(call.MethodName == "get_DomainDataSet" ? _DataSet : null, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Easting and cover level vary; the northing is fixed at 50 and the diameter at 1200.
        /// </summary>
        private static XElement Manhole(string element, string name, double easting, double cover)
        {
            return new XElement(element, new XAttribute("Name", name), new XAttribute("Easting", easting),
                new XAttribute("Northing", "50"), new XAttribute("CoverLevel", cover), new XAttribute("Diameter", "1200"));
        }

        /// <summary>
        /// Setting the working unit first makes GetValue return the value in the given unit.
        /// </summary>
        private static double Physical(IDomainDataSet dataSet, DomainElementType type, string field, int id, UnitConversionManager.UnitIndex unit)
        {
            IField f = dataSet.DomainElementManager((int)type).DomainElementField(field, "Physical");
            ((IUnitizedField)f).WorkingUnitIndex = unit;
            return Convert.ToDouble(f.GetValue(id));
        }

        /// <summary>The model as the existing tests make it: two pipes from MH-1 through MH-2 to OUT-1.</summary>
        private BentleyData MakeModel(out IDomainDataSet model)
        {
            // This MDX file only seeds the model; it stays in the directory until Dispose.
            string mdxFile = Path.Combine(directory, "made.mdx");
            new XElement("FenleLix", new XElement("Site", new XElement("Networks", new XElement("Network", new XAttribute("Name", "N1"),
                new XElement("Pipes",
                    new XElement("Pipe", new XAttribute("PipeNumber", "1.000"), new XAttribute("Length", "40"),
                        new XAttribute("Diameter", "300"), new XAttribute("USIL", "10.5"), new XAttribute("Fall", "0.4"),
                        new XAttribute("DSPipeIndex", "2"), Manhole("USManhole", "MH-1", 100, 12), Manhole("DSManhole", "MH-2", 140, 11.8)),
                    new XElement("Pipe", new XAttribute("PipeNumber", "1.001"), new XAttribute("Length", "30"),
                        new XAttribute("Diameter", "375"), new XAttribute("USIL", "10.0"), new XAttribute("Fall", "0.3"),
                        new XAttribute("DSPipeIndex", "0"), Manhole("USManhole", "MH-2", 140, 11.8), Manhole("DSManhole", "OUT-1", 170, 11))))))).Save(mdxFile);
            // The model is handed out through `model`, while the mapped data is returned so the
            // caller can find element IDs by label.
            model = NewModel();
            BentleyData data = new MDXToBentleyFileMapper().ConvertFile(mdxFile);
            new BentleyDataWriter().WriteData(data, model);
            return data;
        }

        /// <summary>As the export command runs it for an SWS file, with the pipes numbered from their labels.</summary>
        private string ExportToSws(IDomainDataSet model, BentleyData data)
        {
            // Any SEC file is written next to this one, under the same name with the .sec
            // extension.
            string swsFile = Path.Combine(directory, "network.sws");
            // The single node of item type Outfall marks where the exported network ends.
            int outfall = data.Nodes.Single(n => n.ItemType == "Outfall").ID;
            // Reads from the model's active scenario.
            MDDataLoaderFactory factory = new MDDataLoaderFactory(model, model.ScenarioManager.ActiveScenarioID, true, true);
            // The five-character "Pipe " prefix is stripped, so pipes are exported as 1.000 and
            // 1.001. Export must return true.
            Assert.True(new FenleLixSWSFileExporter(factory).Export(swsFile, data.Conduits.Select(c => c.ID), outfall,
                new FenleLixBranchManagerWithPipeSort(), conduit => conduit.Label.Substring("Pipe ".Length)));
            return swsFile;
        }

        [Fact]
        public void AModelExportedToSwsIsReadBackWithItsPipesAndTheBoxConduitsSecSection()
        {
            IDomainDataSet model;
            BentleyData data = MakeModel(out model);

            // The second conduit made a 900 x 600 mm box.
            int box = data.Conduits.Single(c => c.Label == "Pipe 1.001").ID;
            // The shape, rise and span are changed in the model after import, before the export
            // reads it.
            IDomainElementManager conduits = model.DomainElementManager((int)DomainElementType.ConduitElementManager);
            ((IEditField)conduits.DomainElementField("ConduitShape", "Physical")).SetValue(box, (int)ConduitShapeEnum.BoxConduitType);
            IField rise = conduits.DomainElementField("ConduitRise", "Physical"), span = conduits.DomainElementField("ConduitSpan", "Physical");
            ((IUnitizedField)rise).WorkingUnitIndex = ((IUnitizedField)span).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
            ((IEditField)rise).SetValue(box, 900.0);
            ((IEditField)span).SetValue(box, 600.0);

            // The export reads the model as it is now, with the box shape already set.
            string swsFile = ExportToSws(model, data);

            // The box conduit is the reason the SEC file exists; the circular-only test checks
            // that it is absent.
            Assert.True(File.Exists(Path.ChangeExtension(swsFile, ".sec")));
            // Reading the SWS file also loads the SEC file it references.
            FenleLixSWSFile read = new FenleLixFileReader(null).ReadFile(swsFile);
            FenleLixPipe[] pipes = read.Pipes.Cast<FenleLixPipe>().ToArray();
            // The pipe numbers come from the labels through the selector in ExportToSws.
            Assert.Equal(new[] { "1.000", "1.001" }, pipes.Select(p => p.PipeNumber));
            Assert.Equal(300.0, (double)pipes[0].GetValueForField(FenleLixPipeFieldType.Diameter), 6);
            // Pipe 1.001 starts at MH-2, the manhole it shares with pipe 1.000.
            Assert.Equal("MH-2", pipes[1].StartNode);
            Assert.Equal(10.0, (double)pipes[1].GetValueForField(FenleLixPipeFieldType.UpstreamInvertLevel), 6);
            Assert.Equal(FenleLixConduitSectionType.UserDefinedSection, pipes[1].GetSectionType());
            // The section ID is nullable; a user-defined section has one, and it selects the SEC
            // definition.
            FenleLixSECConduitDef section = read.SECFile.GetConduitDefinitionForID(pipes[1].GetSectionID().Value);
            // Rise 900 becomes the section height and span 600 the width, compared to three
            // decimals.
            Assert.Equal(900.0, Convert.ToDouble(section.GetFieldValue(SECRowField.Height)), 3);
            Assert.Equal(600.0, Convert.ToDouble(section.GetFieldValue(SECRowField.Width)), 3);
            // A box is written as a closed section.
            Assert.False(section.IsOpenSection);
        }

        [Fact]
        public void AModelOfCircularConduitsIsExportedToSwsWithoutASecFile()
        {
            IDomainDataSet model;
            BentleyData data = MakeModel(out model);
            string swsFile = ExportToSws(model, data);

            // With only circular conduits, no .sec file is written next to the SWS.
            Assert.False(File.Exists(Path.ChangeExtension(swsFile, ".sec")));
            FenleLixSWSFile read = new FenleLixFileReader(null).ReadFile(swsFile);
            // The SWS file read back references no SEC file.
            Assert.False(read.HasReferencedSECFile);
            Assert.All(read.Pipes.Cast<FenleLixPipe>(), pipe => Assert.Equal(FenleLixConduitSectionType.CircularSection, pipe.GetSectionType()));
        }

        /// <summary>
        /// Cover levels are each invert plus 1.5, the length is always 40 and the northing always
        /// 50. Only the upstream end gets a manhole diameter (1200) and structure type, so a
        /// manhole gets these values from the pipe it starts.
        /// </summary>
        private static FenleLixPipe NewPipe(string number, string upstream, double usEasting, string downstream, double dsEasting, double diameter, double usInvert, double dsInvert)
        {
            // As FenleLixDataToFenleLixSWSFileProcessor fills a pipe and its ends.
            FenleLixPipe pipe = new FenleLixPipe();
            pipe.SetValue(FenleLixPipeFieldType.PipeLabel, "Pipe " + number);
            pipe.SetValue(FenleLixPipeFieldType.Pipe_Number, number);
            pipe.SetValue(FenleLixPipeFieldType.Diameter, diameter);
            pipe.SetValue(FenleLixPipeFieldType.Length, 40.0);
            pipe.SetValue(FenleLixPipeFieldType.ManningsN, 0.013);
            pipe.SetValue(FenleLixPipeFieldType.UpstreamInvertLevel, usInvert);
            pipe.SetValue(FenleLixPipeFieldType.DownstreamInvertLevel, dsInvert);
            pipe.SetValue(FenleLixPipeFieldType.UpstreamManholeNumber, upstream);
            pipe.SetValue(FenleLixPipeFieldType.UpstreamEasting, usEasting);
            pipe.SetValue(FenleLixPipeFieldType.UpstreamNorthing, 50.0);
            pipe.SetValue(FenleLixPipeFieldType.UpstreamCoverLevel, usInvert + 1.5);
            pipe.SetValue(FenleLixPipeFieldType.UpstreamStructureType, 0.0);
            pipe.SetValue(FenleLixPipeFieldType.UpstreamManholeDiameter, 1200.0);
            pipe.SetValue(FenleLixPipeFieldType.DownstreamManholeNumber, downstream);
            pipe.SetValue(FenleLixPipeFieldType.DownstreamEasting, dsEasting);
            pipe.SetValue(FenleLixPipeFieldType.DownstreamNorthing, 50.0);
            pipe.SetValue(FenleLixPipeFieldType.DownstreamCoverLevel, dsInvert + 1.5);
            return pipe;
        }

        // The import also writes the conduit's shape label (Physical_UseLocalConduitShapeLabel,
        // Physical_ConduitShapeLabel) and the storm event group's UK standard fields (UKStandardType_R,
        // UKStandardType_M560, UKStandardLocation), which 139's schema holds.
        [Fact]
        public void AnSwsFileImportedIntoANewModelGivesItsConduitsManholesAndOutfall()
        {
            // The SWS file is made directly here, not exported.
            string swsFile = Path.Combine(directory, "made.sws");
            FenleLixSWSFile file = new FenleLixSWSFile();
            file.CalcOptions.CacheCalcOptionLine(0, "30 2 20.5 0.4");
            // MH2 is the downstream end of pipe 1.000 and the upstream end of pipe 1.001, so the
            // import should produce one shared manhole.
            file.AddPipes(new IPipe[] { NewPipe("1.000", "MH1", 100, "MH2", 140, 300, 10.5, 10.1), NewPipe("1.001", "MH2", 140, "OUT", 170, 375, 10.0, 9.7) });
            // The file is written to disk before it is imported.
            new FenleLixFileWriter().WriteFile(file, swsFile);

            IDomainDataSet model = NewModel();
            FenleLixFileImporter importer = new FenleLixFileImporter();
            // The importer receives the proxy as the open project and reaches the new model
            // through its DomainDataSet property. ImportFile must return true.
            Assert.True(importer.ImportFile(swsFile, (IDomainProject)new OpenProject(model).GetTransparentProxy()));

            IDomainElementManager conduits = model.DomainElementManager((int)DomainElementType.ConduitElementManager);
            IDomainElementManager manholes = model.DomainElementManager((int)DomainElementType.ManholeElementManager);
            // Two manholes (MH1 and MH2) and one outfall (OUT) from the two pipes.
            Assert.Equal(2, conduits.Count);
            Assert.Equal(2, manholes.Count);
            Assert.Equal(1, model.DomainElementManager((int)DomainElementType.OutfallElementManager).Count);
            // There is no BentleyData on this path, so the conduit is found by scanning the
            // element IDs for its label.
            int second = conduits.ElementIDs().Cast<int>().Single(id => (string)conduits.ModelingElementField("Label").GetValue(id) == "Pipe 1.001");
            Assert.Equal(375.0, Physical(model, DomainElementType.ConduitElementManager, "ConduitDiameter", second, UnitConversionManager.UnitIndex.Millimeters), 6);
            Assert.Equal(9.7, Physical(model, DomainElementType.ConduitElementManager, "Physical_DownstreamInvert", second, UnitConversionManager.UnitIndex.Meters), 6);
            // 40 is the length NewPipe gives every pipe.
            Assert.Equal(40.0, Physical(model, DomainElementType.ConduitElementManager, "Physical_UserDefinedLength", second, UnitConversionManager.UnitIndex.Meters), 6);
            // The pipe's upstream manhole: its cover level and diameter, and its invert at the lowest pipe invert.
            int mh2 = Convert.ToInt32(conduits.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology").GetValue(second));
            Assert.Equal("MH2", manholes.ModelingElementField("Label").GetValue(mh2));
            // 11.5 is pipe 1.001's upstream cover (10.0 + 1.5), not pipe 1.000's downstream cover
            // (10.1 + 1.5 = 11.6).
            Assert.Equal(11.5, Physical(model, DomainElementType.ManholeElementManager, "Physical_GroundElevation", mh2, UnitConversionManager.UnitIndex.Meters), 6);
            // The lowest invert at MH2 is 10.0, from pipe 1.001's upstream invert, against 10.1
            // from pipe 1.000's downstream invert.
            Assert.Equal(10.0, Physical(model, DomainElementType.ManholeElementManager, "Physical_InvertElevation", mh2, UnitConversionManager.UnitIndex.Meters), 6);
            // 1200 is the upstream manhole diameter NewPipe sets on pipe 1.001.
            Assert.Equal(1200.0, Physical(model, DomainElementType.ManholeElementManager, "CircularStructureType_Diameter", mh2, UnitConversionManager.UnitIndex.Millimeters), 6);
        }
    }
}
