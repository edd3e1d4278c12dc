/*
 * WriteFile writes header lines, a block of 21 global-variable lines, and then each pipe record
 * that Record builds as 102 lines indexed by PipeFieldsType. The first test imports two pipes into
 * a DynamicModel. It passes them through FenleLixImporterDataSource and Importer, with a
 * ModelProject wrapping the data set. It checks the nodes, the conduits, the converted units and
 * the catchment. It then exports the model back through Exporter and FenleLixExporterDataTarget
 * and reads the result with FenleLixFile. The other two tests open a file with no records and one
 * with a cut-off record. DynamicModel needs Create before its data set can be used.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Melrevik.Exporter.FenleLix;
using Syrofen.Melrevik.Importer.FenleLix;
using Syrofen.Melrevik.Importer.FenleLix.Exceptions;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Storm.DataExchange.Submodels.Tests
{
    /// <summary>
    /// A FenleLix file made here (header, global variables, one 102-line record per pipe) imported
    /// through 125's Importer into a dynamic storm model (137) as the storm product's import runs it.
    /// </summary>
    public class FenleLixTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder, which
        /// Dispose deletes with everything in it.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "197-fenlelix-" + Guid.NewGuid().ToString("N"));

        public FenleLixTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// The project as the import sees it: only its model (the rest of the program's project is
        /// not made).
        /// </summary>
        private sealed class ModelProject : SimpleDomainProjectBase
        {
            private IDomainDataSet m_dataSet;

            private ModelProject() : base(null) { }

            public static ModelProject On(IDomainDataSet dataSet)
            {
                // GetUninitializedObject runs no constructor and no field initializer. The base
                // constructor is skipped, and m_options below stays null until it is set here
                // through reflection.
                ModelProject project = (ModelProject)FormatterServices.GetUninitializedObject(typeof(ModelProject));
                project.m_dataSet = dataSet;
                typeof(ModelProject).GetField("m_options", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(project, new ProjectOptionsBase());
                return project;
            }

            public override IDomainDataSet DomainDataSet { get { return m_dataSet; } }
            protected override void InitializeNumericPresentationManager() { }
            protected override IProjectFile NewLeadProjectFile(ProjectFileProperties apfp) { return null; }
            public override bool IsDirty { get { return false; } }
            public override bool IsOpen { get { return true; } }
            /// <summary>
            /// Returns the options that On stored by reflection, because the initializer on this
            /// field never runs for objects made by On.
            /// </summary>
            public override IProjectOptions Options { get { return m_options; } }
            private readonly IProjectOptions m_options = new ProjectOptionsBase();
            public override void MakeClean() { }
            public override void MakeDirty() { }
        }

        private static IEnumerable<string> Record(string label, string upstream, string downstream, double x1, double x2, double area)
        {
            // All 102 fields start as "0", and only the fields the tests read are set. Numbers are
            // written with the invariant culture, so the decimal separator is always a point,
            // whatever the thread's culture.
            string[] fields = Enumerable.Repeat("0", 102).ToArray();
            fields[(int)PipeFieldsType.PipeLabel] = label;
            fields[(int)PipeFieldsType.Length] = "10";
            // 304.8 mm is exactly 1 ft, and an upstream invert of 3.048 m is exactly 10 ft. The
            // first test can therefore check round values after the map converts to feet.
            fields[(int)PipeFieldsType.Diameter] = "304.8";
            fields[(int)PipeFieldsType.Area] = area.ToString(System.Globalization.CultureInfo.InvariantCulture);
            fields[(int)PipeFieldsType.UpstreamManholeNumber] = upstream;
            fields[(int)PipeFieldsType.DownstreamManholeNumber] = downstream;
            fields[(int)PipeFieldsType.UpstreamInvertLevel] = "3.048";
            fields[(int)PipeFieldsType.DownstreamInvertLevel] = "1.524";
            fields[(int)PipeFieldsType.UpstreamEasting] = x1.ToString(System.Globalization.CultureInfo.InvariantCulture);
            fields[(int)PipeFieldsType.DownstreamEasting] = x2.ToString(System.Globalization.CultureInfo.InvariantCulture);
            fields[(int)PipeFieldsType.ManningsN] = "0.013";
            return fields;
        }

        private string WriteFile(params IEnumerable<string>[] records)
        {
            // The 21-line block is all "0" except the line at index 13, which gets its own value
            // string.
            List<string> lines = new List<string> { "HARD COPY", "Thursday, May 11 2000", "TITLE", "Test network", "", "", "METHOD", "WinDes, 8.0", "UK" };
            // Every call writes to the same network.mdx, so a second call in one test would
            // overwrite the first file.
            lines.AddRange(Enumerable.Range(0, 21).Select(i => i == 13 ? "1.0 0 75 0 0" : "0"));
            foreach (IEnumerable<string> record in records)
            {
                lines.AddRange(record);
            }
            string file = Path.Combine(m_directory, "network.mdx");
            File.WriteAllLines(file, lines);
            return file;
        }

        private static int Single(IDomainElementManager manager, string label)
        {
            // Throws unless exactly one element in the manager has the label. Element IDs are
            // found this way because the import chooses them.
            return manager.ElementIDs().ToArray().Single(id => ((ILabeled)manager.Element(id)).Label == label);
        }

        [Fact]
        public void PipesBecomeManholesConduitsAnOutfallAndACatchmentAndAreExportedBack()
        {
            // Two pipes in a chain, MH1 to MH2 to OUT. Only the first has a non-zero area (0.5),
            // and the test expects a catchment only for it. The second pipe's downstream end
            // becomes the element labelled "Outfall".
            string file = WriteFile(Record("1.000", "MH1", "MH2", 0, 30.48, 0.5), Record("1.001", "MH2", "OUT", 30.48, 60.96, 0));
            using (DynamicModel model = new DynamicModel(m_directory))
            {
                IDomainDataSet dataSet = model.Create();
                ModelProject project = ModelProject.On(dataSet);
                // The source is opened on the file before the Importer reads it. The data set is
                // cleaned before Execute, and the source is closed afterwards.
                FenleLixImporterDataSource source = new FenleLixImporterDataSource(project);
                source.Open(file);
                Importer importer = new Importer(source, dataSet, null, false);
                importer.CleanUpDataSet();
                importer.Execute();
                source.Close();
                // The file's scenario, the model's only one now, is made active (as the program does).
                dataSet.ScenarioManager.ActiveScenarioID = dataSet.ScenarioManager.ElementIDs()[0];

                IDomainElementManager manholes = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
                IDomainElementManager outfalls = dataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
                IDomainElementManager conduits = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
                IDomainElementManager catchments = dataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
                // Any missing or repeated label makes these lookups throw, so this line also
                // checks that the import made exactly one of each node.
                int mh1 = Single(manholes, "MH1"), mh2 = Single(manholes, "MH2"), outfall = Single(outfalls, "Outfall");
                int first = Single(conduits, "1.000"), second = Single(conduits, "1.001");
                Assert.Equal(mh1, conduits.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology").GetValue(first));
                Assert.Equal(mh2, conduits.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology").GetValue(first));
                Assert.Equal(outfall, conduits.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology").GetValue(second));
                // The file's millimetres and metres are taken into feet by the map's transformations.
                Assert.Equal(1.0, Convert.ToDouble(conduits.DomainElementField("ConduitDiameter", "Physical").GetValue(first)), 6);
                Assert.Equal(10.0, Convert.ToDouble(conduits.DomainElementField("Physical_UpstreamInvert", "Physical").GetValue(first)), 6);
                // Only pipe "1.000" has an area, so only one catchment is made, and it carries
                // that pipe's label.
                Assert.Equal(new[] { "1.000" }, catchments.ElementIDs().ToArray().Select(id => ((ILabeled)catchments.Element(id)).Label));

                // Back into a file, as the storm product's export runs it: the pipes in the order
                // and with the labels that it gives.
                string firstLabel = "1.000", secondLabel = "1.001";
                // labels maps each model conduit ID to the pipe label it is written under. The
                // ArrayList gives the order the pipes take in the file.
                Hashtable labels = new Hashtable { { first, firstLabel }, { second, secondLabel } };
                FenleLixExporterDataTarget target = new FenleLixExporterDataTarget(labels, new ArrayList { firstLabel, secondLabel }, project);
                string exported = Path.Combine(m_directory, "exported.mdx");
                target.Open(exported);
                // Exporter reads the model through MicroDraiangeExporterDataSource into the
                // target. Labels are applied and the file is written only after that, then the
                // target is closed.
                new Exporter(new MicroDraiangeExporterDataSource(dataSet), target, dataSet, new NumericPresentationManager()).Execute();
                target.ApplyFenlelixLabels();
                target.WriteFenleLixFile();
                target.Close();

                FenleLixFile read = new FenleLixFile();
                read.Open(exported);
                // The file read back holds values in its own units again: 304.8 for the diameter,
                // 3.048 for the invert and 0.5 for the area. These are the numbers first written,
                // so the round trip gives them back. Each pipe's GravityJunction is its upstream
                // node.
                Pipe[] pipes = read.PipesList.Cast<Pipe>().ToArray();
                Assert.Equal(new[] { "1.000", "1.001" }, pipes.Select(p => p.PipeLabel));
                Assert.Equal(new[] { "MH1", "MH2" }, pipes.Select(p => p.GravityJunction.NodeID));
                Assert.Equal("MH2", pipes[0].Conduit.EndNodeID);
                Assert.True(pipes[1].HasOutfall());
                Assert.Equal(304.8, pipes[0].Conduit.Diameter, 6);
                Assert.Equal(3.048, pipes[0].Conduit.UpstreamInvert, 6);
                Assert.Equal(0.5, pipes[0].Catchment.Area, 6);
            }
        }

        [Fact]
        public void AFileWithoutPipesOpensWithNoPipes()
        {
            FenleLixFile read = new FenleLixFile();
            // With no records, only the header and the global block are written. Opening the file
            // succeeds and gives an empty pipe list.
            read.Open(WriteFile());
            Assert.Empty(read.PipesList);
        }

        [Fact]
        public void ATruncatedRecordIsAnInvalidFile()
        {
            // Take(50) keeps only the first 50 of the record's 102 lines, so the file ends partway
            // through a pipe and Open throws FenleLixImportInvalidFileFormat.
            string file = WriteFile(Record("1.000", "MH1", "MH2", 0, 30.48, 0).Take(50));
            Assert.Throws<FenleLixImportInvalidFileFormat>(() => new FenleLixFile().Open(file));
        }
    }

    /// <summary>
    /// A dynamic storm model (137's GarvivikDataSource) on SQLite in the test's folder.
    /// </summary>
    internal sealed class DynamicModel : IDisposable
    {
        /// <summary>
        /// The constructor only sets the connection properties; no file exists until Create.
        /// </summary>
        private readonly GarvivikDataSource m_source = new GarvivikDataSource();

        public DynamicModel(string directory, string name = "dynamic.sqlite")
        {
            m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(directory, name));
        }

        /// <summary>
        /// Creates the SQLite file, opens it, and adds the data-set type the source expects inside
        /// a schema edit. Only after that does DynamicDomainDataSet hold a usable data set.
        /// </summary>
        public IDomainDataSet Create()
        {
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(m_source.ExpectedDomainDataSetTypeName);
            m_source.EndSchemaEdit();
            return m_source.DynamicDomainDataSet;
        }

        public void Dispose()
        {
            // Closes only an open source, so disposing a model that was never created, or is
            // already closed, does nothing.
            if (m_source.IsOpen())
                m_source.Close();
        }
    }
}
