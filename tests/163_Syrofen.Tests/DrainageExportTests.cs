/*
 * Builds a storm-sewer model by importing a small drainage database, exports that model to a
 * second database with the exporter, and checks what it writes. The first test imports the export
 * into another model and compares the manhole rims. The second reverses a conduit's start and stop
 * nodes in the model before export and checks the link's end names in the written rows. Each test
 * has its own four temporary files and up to two open data sources, which Dispose closes before it
 * deletes the files.
 */
using System;
using System.Globalization;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.StormSewer;
using Syrofen.InRoads.Export;
using Syrofen.InRoads.Import;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.InRoads.Tests
{
    /// <summary>
    /// The drainage export as the export command runs it (InRoadsExporter.Export into a copy of the prototype
    /// database): a storm-sewer model with two manholes is written to a drainage database, which the
    /// importer reads back into a new model.
    /// </summary>
    public class DrainageExportTests : IDisposable
    {
        /// <summary>
        /// There are separate files for the database built by hand, for the exported database, and
        /// for the two models they are imported into.
        /// </summary>
        private readonly string source = Path.Combine(Path.GetTempPath(), "drexp163-" + Guid.NewGuid().ToString("N") + ".mdb");
        private readonly string exported = Path.Combine(Path.GetTempPath(), "drexp163-" + Guid.NewGuid().ToString("N") + ".mdb");
        private readonly string modelA = Path.Combine(Path.GetTempPath(), "drexp163-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly string modelB = Path.Combine(Path.GetTempPath(), "drexp163-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// a holds the model imported from source, and b the one imported back from the export;
        /// both are fields so Dispose can close them.
        /// </summary>
        private StormSewerDataSource a, b;

        public void Dispose()
        {
            foreach (StormSewerDataSource s in new[] { a, b })
                if (s != null && s.IsOpen())
                    s.Close();
            foreach (string f in new[] { source, exported, modelA, modelB })
                if (File.Exists(f))
                    File.Delete(f);
        }

        /// <summary>
        /// Create, open, then add the storm-sewer data set type inside a schema edit, in that
        /// order.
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

        /// <summary>The storm-sewer model: the manholes MH-1 and MH-2, and any further rows given.</summary>
        private IDomainDataSet MakeModel(params string[] inserts)
        {
            using (DaoDatabase db = new DaoDatabase())
            {
                db.CreateDatabase(source, CultureInfo.InvariantCulture);
                db.Execute("CREATE TABLE DataBase (Units TEXT(20))");
                // Every table the importer reads is created even when it stays empty; the unused
                // ones need only an ID column.
                foreach (string table in new[] { "Areas", "Inlets", "InletDesign", "ManholeDesign", "Pumps", "Channels", "Culverts", "Utilities" })
                    db.Execute("CREATE TABLE " + table + " (ID TEXT(32))");
                db.Execute("CREATE TABLE Manholes (ID TEXT(32), X DOUBLE, Y DOUBLE, RimElevation DOUBLE, ChamberDepth DOUBLE, Length DOUBLE, Width DOUBLE, Shape TEXT(32), Status TEXT(20))");
                db.Execute("CREATE TABLE Pipes (ID TEXT(32), UpstreamID TEXT(32), DownstreamID TEXT(32), XBegin DOUBLE, YBegin DOUBLE, XEnd DOUBLE, YEnd DOUBLE, InvertIn DOUBLE, InvertOut DOUBLE, PlanLength DOUBLE, PipeLength DOUBLE, Roughness DOUBLE, Width DOUBLE, Shape TEXT(32), Material TEXT(32), Status TEXT(20))");
                // The one Units row marks the database as Imperial.
                db.Execute("INSERT INTO DataBase (Units) VALUES ('Imperial')");
                db.Execute("INSERT INTO Manholes VALUES ('MH-1', 0, 0, 105, 6, 4, 0, 'Circular', 'Existing')");
                db.Execute("INSERT INTO Manholes VALUES ('MH-2', 100, 0, 104, 6, 4, 0, 'Circular', 'Existing')");
                // Extra rows, such as a pipe, are added after the two manholes, so they can refer
                // to MH-1 and MH-2.
                foreach (string insert in inserts)
                    db.Execute(insert);
                db.Close();
            }
            a = NewModel(modelA);
            // The importer fills the model itself, so the export starts from data in the form an
            // import produces.
            new InRoadsImporter(a.StormSewerDomainDataSet).Import(source, null);
            return a.StormSewerDomainDataSet;
        }

        [Fact]
        public void AModelExportedAndImportedBackKeepsItsManholes()
        {
            IDomainDataSet model = MakeModel();

            Assert.True(new InRoadsExporter(model, false).Export(exported));

            b = NewModel(modelB);
            IDomainDataSet back = b.StormSewerDomainDataSet;
            InRoadsImporter importer = new InRoadsImporter(back);
            // Import must return a positive count. The manholes' HMIds are then found through the
            // importer's ManholeMap, not by element order.
            Assert.True(importer.Import(exported, null) > 0);

            IDomainElementManager manholes = back.DomainElementManager((int)DomainElementType.ManholeElementManager);
            Assert.Equal(2, manholes.Count);
            int mh1 = ((Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole)importer.ProjectData.ManholeMap["MH-1"]).HMId;
            int mh2 = ((Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole)importer.ProjectData.ManholeMap["MH-2"]).HMId;
            // Rims of 105 and 104 from the INSERTs survive both the export and the re-import.
            Assert.Equal(105.0, Convert.ToDouble(manholes.DomainElementField("Physical_RimElevation", "Physical").GetValue(mh1)), 6);
            Assert.Equal(104.0, Convert.ToDouble(manholes.DomainElementField("Physical_RimElevation", "Physical").GetValue(mh2)), 6);
        }

        [Fact]
        public void AConduitDrawnFromAnOutfallIsExportedWithTheFreeExitDownstream()
        {
            // P-1 runs from MH-1 to the free exit; the import turns the free exit into an outfall,
            // which becomes the conduit's stop node.
            IDomainDataSet model = MakeModel("INSERT INTO Pipes VALUES ('P-1', 'MH-1', 'FREE_EXT', 0, 0, 100, 0, 100, 99, 100, 100, 0.013, 18, 'Circular', 'Concrete', 'Existing')");
            // The conduit drawn the other way round: from its outfall to MH-1.
            IDomainElementManager conduits = model.DomainElementManager((int)DomainElementType.ConduitElementManager);
            int conduit = conduits.ElementIDs()[0];
            IEditField start = (IEditField)conduits.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            IEditField stop = (IEditField)conduits.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
            // Start and stop are swapped through a temporary, so the conduit now starts at the
            // outfall and stops at MH-1.
            object manhole = start.GetValue(conduit);
            start.SetValue(conduit, stop.GetValue(conduit));
            stop.SetValue(conduit, manhole);

            Assert.True(new InRoadsExporter(model, false).Export(exported));

            using (DaoDatabase db = new DaoDatabase())
            {
                db.OpenDatabase(exported, false);
                // The conduit's table follows its shape; it is the only link either way.
                int rows = 0;
                // Every row in both tables is checked, so the assertions hold whichever table
                // receives the conduit. Despite the swap in the model, the written link must still
                // have MH-1 upstream and FREE_EXT downstream.
                foreach (string table in new[] { "Pipes", "Channels" })
                    using (DaoRecordset rs = db.OpenTable(table))
                        for (; !rs.EOF; rs.MoveNext(), rows++)
                        {
                            Assert.Equal("MH-1", rs.GetFieldValue("UpstreamID"));
                            Assert.Equal("FREE_EXT", rs.GetFieldValue("DownstreamID"));
                        }
                Assert.Equal(1, rows);
                db.Close();
            }
        }
    }
}
