/*
 * Writes a drainage database with chosen manholes and one pipe, runs the full importer into a new
 * storm-sewer model, and checks the conduit, manhole and outfall elements it creates. The
 * importer's ProjectData maps lead from the database IDs to the HMIds of the created elements. The
 * tests use these ids to read topology and physical fields through the element managers. One test
 * joins the pipe to two manholes; the other ends it in a free exit, which the import turns into an
 * outfall. Dispose closes the model and removes both temporary files.
 */
using System;
using System.Globalization;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.StormSewer;
using Syrofen.InRoads.Import;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.InRoads.Tests
{
    /// <summary>
    /// The drainage import as the import action runs it (InRoadsImporter.Import): a drainage database
    /// (.mdb, made through the DAO stand-in) with two manholes and a pipe between them is read and
    /// written into a storm-sewer model made from 139's schema; the pipe arrives as a conduit joined to
    /// the two manholes, with its size, shape, inverts and roughness.
    /// </summary>
    public class DrainageImportTests : IDisposable
    {
        /// <summary>
        /// GUID-named paths give each test instance its own database and model file.
        /// </summary>
        private readonly string mdb = Path.Combine(Path.GetTempPath(), "drimp163-" + Guid.NewGuid().ToString("N") + ".mdb");
        private readonly string model = Path.Combine(Path.GetTempPath(), "drimp163-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// Kept in a field so that Dispose can close the model before deleting its file.
        /// </summary>
        private StormSewerDataSource source;

        public void Dispose()
        {
            // Closing comes first, so the delete below acts on a file the data source no longer
            // has open.
            if (source != null && source.IsOpen())
                source.Close();
            foreach (string f in new[] { mdb, model })
                if (File.Exists(f))
                    File.Delete(f);
        }

        /// <summary>
        /// A drainage database with the given manholes (label, x, rim) and one 18 in circular pipe
        /// P-1 from (0, 0) to (100, 0) between the two labels, and a storm-sewer model to import it into.
        /// </summary>
        private IDomainDataSet MakeDatabaseAndModel(object[][] manholeRows, string upstream, string downstream)
        {
            // Every table the importer opens is created; the unused ones have only an ID column.
            using (DaoDatabase db = new DaoDatabase())
            {
                db.CreateDatabase(mdb, CultureInfo.InvariantCulture);
                db.Execute("CREATE TABLE DataBase (Units TEXT(20))");
                foreach (string table in new[] { "Areas", "Inlets", "InletDesign", "ManholeDesign", "Pumps", "Channels", "Culverts", "Utilities" })
                    db.Execute("CREATE TABLE " + table + " (ID TEXT(32))");
                db.Execute("CREATE TABLE Manholes (ID TEXT(32), X DOUBLE, Y DOUBLE, RimElevation DOUBLE, ChamberDepth DOUBLE, Length DOUBLE, Width DOUBLE, Shape TEXT(32), Status TEXT(20))");
                db.Execute("CREATE TABLE Pipes (ID TEXT(32), UpstreamID TEXT(32), DownstreamID TEXT(32), XBegin DOUBLE, YBegin DOUBLE, XEnd DOUBLE, YEnd DOUBLE, InvertIn DOUBLE, InvertOut DOUBLE, PlanLength DOUBLE, PipeLength DOUBLE, Roughness DOUBLE, Width DOUBLE, Shape TEXT(32), Material TEXT(32), Status TEXT(20))");
                // A single Units row holding "Imperial".
                using (DaoRecordset rs = db.OpenTable("DataBase"))
                {
                    rs.AddNew();
                    rs.SetFieldValue("Units", "Imperial");
                    rs.Update();
                }
                using (DaoRecordset rs = db.OpenTable("Manholes"))
                {
                    // Each row is (ID, X, RimElevation). Y, chamber depth 6, length 4, width 0,
                    // shape and status are the same for every manhole.
                    foreach (object[] row in manholeRows)
                    {
                        rs.AddNew();
                        rs.SetFieldValue("ID", row[0]);
                        rs.SetFieldValue("X", row[1]);
                        rs.SetFieldValue("Y", 0.0);
                        rs.SetFieldValue("RimElevation", row[2]);
                        rs.SetFieldValue("ChamberDepth", 6.0);
                        rs.SetFieldValue("Length", 4.0);
                        rs.SetFieldValue("Width", 0.0);
                        rs.SetFieldValue("Shape", "Circular");
                        rs.SetFieldValue("Status", "Existing");
                        rs.Update();
                    }
                }
                // The pipe's end IDs come from the caller, so it can join two manholes or end in a
                // free exit. Its Width of 18 in arrives in the model as a 1.5 ft diameter (18 /
                // 12).
                using (DaoRecordset rs = db.OpenTable("Pipes"))
                {
                    rs.AddNew();
                    rs.SetFieldValue("ID", "P-1");
                    rs.SetFieldValue("UpstreamID", upstream);
                    rs.SetFieldValue("DownstreamID", downstream);
                    rs.SetFieldValue("XBegin", 0.0);
                    rs.SetFieldValue("YBegin", 0.0);
                    rs.SetFieldValue("XEnd", 100.0);
                    rs.SetFieldValue("YEnd", 0.0);
                    // InvertIn 100 and InvertOut 99 become the conduit's upstream and downstream
                    // inverts.
                    rs.SetFieldValue("InvertIn", 100.0);
                    rs.SetFieldValue("InvertOut", 99.0);
                    rs.SetFieldValue("PlanLength", 100.0);
                    rs.SetFieldValue("PipeLength", 100.0);
                    rs.SetFieldValue("Roughness", 0.013);
                    rs.SetFieldValue("Width", 18.0);
                    rs.SetFieldValue("Shape", "Circular");
                    rs.SetFieldValue("Material", "Concrete");
                    rs.SetFieldValue("Status", "Existing");
                    rs.Update();
                }
                db.Close();
            }

            // The model is created after the database is closed, and the field keeps it for
            // Dispose.
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, model);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            return source.StormSewerDomainDataSet;
        }

        [Fact]
        public void APipeBetweenTwoManholesArrivesAsAConduitJoinedToThem()
        {
            IDomainDataSet dataSet = MakeDatabaseAndModel(new[] { new object[] { "MH-1", 0.0, 105.0 }, new object[] { "MH-2", 100.0, 104.0 } }, "MH-1", "MH-2");

            InRoadsImporter importer = new InRoadsImporter(dataSet);
            // Import returns a positive count once it has written elements.
            Assert.True(importer.Import(mdb, null) > 0);

            IDomainElementManager conduits = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            IDomainElementManager manholes = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            Assert.Equal(1, conduits.Count);
            Assert.Equal(2, manholes.Count);

            // A pattern match gives −1 when P-1 is missing or is not a pipe, so the assertions
            // below fail cleanly instead of a cast throwing.
            int conduit = importer.ProjectData.LinkMap["P-1"] is Syrofen.StormSewer.Support.InRoads.Data.InRoadsPipe pipe ? pipe.HMId : -1;
            int mh1 = ((Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole)importer.ProjectData.ManholeMap["MH-1"]).HMId;
            int mh2 = ((Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole)importer.ProjectData.ManholeMap["MH-2"]).HMId;
            // The start node must be MH-1's element and the stop node MH-2's, matching the pipe's
            // upstream and downstream IDs.
            Assert.Equal(mh1, Convert.ToInt32(conduits.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology").GetValue(conduit)));
            Assert.Equal(mh2, Convert.ToInt32(conduits.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology").GetValue(conduit)));
            // The conduit's own fields, as the storm-sewer model reads them (feet): an 18 in circle.
            Assert.Equal(1.5, Convert.ToDouble(conduits.DomainElementField("ConduitDiameter", "Physical").GetValue(conduit)), 6);
            Assert.Equal(2, Convert.ToInt32(conduits.DomainElementField("ConduitShape", "Physical").GetValue(conduit)));
            // The inverts and the roughness carry over unchanged: 100, 99 and 0.013, exactly as
            // written in the database.
            Assert.Equal(100.0, Convert.ToDouble(conduits.DomainElementField("Physical_UpstreamInvert", "Physical").GetValue(conduit)), 6);
            Assert.Equal(99.0, Convert.ToDouble(conduits.DomainElementField("Physical_DownstreamInvert", "Physical").GetValue(conduit)), 6);
            Assert.Equal(0.013, Convert.ToDouble(conduits.DomainElementField("Physical_ManningsN", "Physical").GetValue(conduit)), 6);
        }

        [Fact]
        public void APipeEndingInAFreeExitGetsAnOutfallAtItsEnd()
        {
            // FREE_EXT: the pipe's downstream end is open; the import gives it an outfall of its own.
            IDomainDataSet dataSet = MakeDatabaseAndModel(new[] { new object[] { "MH-1", 0.0, 105.0 } }, "MH-1", "FREE_EXT");

            // Only MH-1 exists, so no manhole in the database stands at the pipe's downstream end.
            InRoadsImporter importer = new InRoadsImporter(dataSet);
            // The return value is not checked here; the outfall and conduit counts show what was
            // written.
            importer.Import(mdb, null);

            IDomainElementManager conduits = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            IDomainElementManager outfalls = dataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
            Assert.Equal(1, conduits.Count);
            Assert.Equal(1, outfalls.Count);
            int outfall = outfalls.ElementIDs()[0];
            // The outfall's label is the pipe ID and the free-end ID joined by a space, "P-1
            // FREE_EXT".
            Assert.Equal("P-1 FREE_EXT", outfalls.DomainElementField("Label").GetValue(outfall));
            int conduit = conduits.ElementIDs()[0];
            // The conduit's stop node is the new outfall.
            Assert.Equal(outfall, Convert.ToInt32(conduits.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology").GetValue(conduit)));
        }
    }
}
