/*
 * Builds a small drainage database of two manholes and two pipes, then reads its records into
 * manhole, pipe and utility elements one current record at a time and checks the names, values and
 * geometry they take. Each element is given the open recordset and the set of that table's field
 * names, and Initialize then reads the current row. The tests move the shared cursor themselves
 * with MoveNext. The manholes and pipe read in the first test go into the import project's maps
 * and become domain elements of a new storm-sewer model file. Temporary .mdb and .sqlite files are
 * named per instance and removed in Dispose.
 */
using System;
using System.Globalization;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.InRoads.Tests
{
    /// <summary>
    /// The reading half of the drainage import: a drainage database (.mdb) that the test makes through
    /// the DAO stand-in is read record by record into the part's manhole and pipe elements the way the
    /// importer's PopulateManholes/PopulatePipes do (current record and field set, then Initialize),
    /// and the elements are added to a storm-sewer model (139) through the import project.
    /// </summary>
    public class DrainageDatabaseReadTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID in each path gives every test instance its own files, so tests cannot
        /// collide on the same database or model.
        /// </summary>
        private readonly string mdb = Path.Combine(Path.GetTempPath(), "drainage163-" + Guid.NewGuid().ToString("N") + ".mdb");
        private readonly string model = Path.Combine(Path.GetTempPath(), "model163-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// Kept in a field so that Dispose can close the model before its file is deleted.
        /// </summary>
        private StormSewerDataSource source;

        public void Dispose()
        {
            // Closing comes before deleting, so the loop below removes a file the data source no
            // longer has open.
            if (source != null && source.IsOpen())
                source.Close();
            foreach (string f in new[] { mdb, model })
                if (File.Exists(f))
                    File.Delete(f);
        }

        /// <summary>
        /// Writes MH-1 and MH-2 with pipe P-1 between them, then P-2 running from a free upstream
        /// end into MH-1. Record order matters: the tests read P-1 as the first Pipes row and reach
        /// P-2 with one MoveNext.
        /// </summary>
        private void MakeDrainageDatabase()
        {
            using (DaoDatabase db = new DaoDatabase())
            {
                db.CreateDatabase(mdb, CultureInfo.InvariantCulture);
                db.Execute("CREATE TABLE Manholes (ID TEXT(32), X DOUBLE, Y DOUBLE, RimElevation DOUBLE, ChamberDepth DOUBLE, Material TEXT(32), Shape TEXT(32), Status TEXT(20))");
                db.Execute("CREATE TABLE Pipes (ID TEXT(32), UpstreamID TEXT(32), DownstreamID TEXT(32), XBegin DOUBLE, YBegin DOUBLE, XEnd DOUBLE, YEnd DOUBLE, InvertIn DOUBLE, InvertOut DOUBLE, Slope DOUBLE, Shape TEXT(32), Status TEXT(20))");
                using (DaoRecordset rs = db.OpenTable("Manholes"))
                {
                    AddManhole(rs, "MH-1", 100.0, 200.0, 105.0, 3.0);
                    AddManhole(rs, "MH-2", 160.0, 200.0, 104.0, 3.5);
                }
                using (DaoRecordset rs = db.OpenTable("Pipes"))
                {
                    rs.AddNew();
                    rs.SetFieldValue("ID", "P-1");
                    rs.SetFieldValue("UpstreamID", "MH-1");
                    rs.SetFieldValue("DownstreamID", "MH-2");
                    rs.SetFieldValue("XBegin", 100.0);
                    rs.SetFieldValue("YBegin", 200.0);
                    rs.SetFieldValue("XEnd", 160.0);
                    rs.SetFieldValue("YEnd", 200.0);
                    rs.SetFieldValue("InvertIn", 102.0);
                    rs.SetFieldValue("InvertOut", 100.5);
                    rs.SetFieldValue("Slope", 0.025);
                    rs.SetFieldValue("Shape", "Circular");
                    rs.SetFieldValue("Status", "Proposed");
                    // A row begun with AddNew is written only when Update runs, so every record
                    // ends with Update before the next AddNew.
                    rs.Update();
                    // A pipe whose upstream end is free and whose status was never filled in.
                    rs.AddNew();
                    rs.SetFieldValue("ID", "P-2");
                    rs.SetFieldValue("UpstreamID", "FREE_ENT");
                    rs.SetFieldValue("DownstreamID", "MH-1");
                    rs.SetFieldValue("XBegin", 40.0);
                    rs.SetFieldValue("YBegin", 200.0);
                    rs.SetFieldValue("XEnd", 100.0);
                    rs.SetFieldValue("YEnd", 200.0);
                    rs.SetFieldValue("InvertIn", 103.0);
                    rs.SetFieldValue("InvertOut", 102.2);
                    rs.Update();
                }
                // Closed here so the tests can open the file again with OpenDatabase.
                db.Close();
            }
        }

        /// <summary>
        /// All manholes share material, shape and status; only the ID, position, rim and chamber
        /// depth vary.
        /// </summary>
        private static void AddManhole(DaoRecordset rs, string id, double x, double y, double rim, double depth)
        {
            rs.AddNew();
            rs.SetFieldValue("ID", id);
            rs.SetFieldValue("X", x);
            rs.SetFieldValue("Y", y);
            rs.SetFieldValue("RimElevation", rim);
            rs.SetFieldValue("ChamberDepth", depth);
            rs.SetFieldValue("Material", "Concrete");
            rs.SetFieldValue("Shape", "Circular");
            rs.SetFieldValue("Status", "Existing");
            rs.Update();
        }

        /// <summary>
        /// Collects the table's column names. The elements receive this set alongside the
        /// recordset, and the utility test relies on it for a table that has nothing but an ID
        /// column.
        /// </summary>
        private static Hashset FieldSet(DaoDatabase db, string table)
        {
            Hashset set = new Hashset();
            foreach (string name in db.GetTableFieldNames(table))
                set.Add(name);
            return set;
        }

        /// <summary>
        /// Creates and opens the model file, then adds the storm-sewer data set type inside a
        /// schema edit. The data set is returned only after EndSchemaEdit.
        /// </summary>
        private IDomainDataSet NewModel()
        {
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
        public void DrainageDatabaseManholesAndPipesAreReadAndAddedToAStormSewerModel()
        {
            MakeDrainageDatabase();
            IDomainDataSet dataSet = NewModel();
            // The project wraps the model's data set. Its maps hold the read elements by name, and
            // it creates the domain elements further down.
            InRoadsImportProject project = new InRoadsImportProject(dataSet);

            using (DaoDatabase db = new DaoDatabase())
            {
                db.OpenDatabase(mdb, false);
                Hashset manholeFields = FieldSet(db, "Manholes");
                using (DaoRecordset rs = db.OpenTable("Manholes"))
                {
                    // One manhole element per row: the element is pointed at the current record
                    // and Initialize reads it, and only then does MoveNext advance the shared
                    // cursor.
                    while (!rs.EOF)
                    {
                        InRoadsManhole manhole = new InRoadsManhole();
                        manhole.SetCurrentRecordset(rs, manholeFields);
                        // The manhole's Initialize takes the domain element type as an int cast of
                        // the enum; the pipe's Initialize takes no argument.
                        Assert.True(manhole.Initialize((int)DomainElementType.ManholeElementManager));
                        project.ManholeMap.Add(manhole.Name, manhole);
                        rs.MoveNext();
                    }
                }
                Hashset pipeFields = FieldSet(db, "Pipes");
                using (DaoRecordset rs = db.OpenTable("Pipes"))
                {
                    // Only the first Pipes row, P-1, is read here, with no MoveNext; P-2 is read
                    // in the next test.
                    InRoadsPipe pipe = new InRoadsPipe();
                    pipe.SetCurrentRecordset(rs, pipeFields);
                    Assert.True(pipe.Initialize());
                    project.LinkMap.Add(pipe.Name, pipe);
                }
            }

            InRoadsManhole mh1 = project.ManholeMap["MH-1"] as InRoadsManhole;
            InRoadsManhole mh2 = project.ManholeMap["MH-2"] as InRoadsManhole;
            // ManholeMap keys come from each element's Name, which Initialize takes from the ID
            // column.
            Assert.Equal(new[] { "MH-1", "MH-2" }, new[] { mh1.Name, mh2.Name });
            Assert.Equal(104.0, mh2.RimElevation);
            Assert.Equal(3.5, mh2.ChamberDepth);
            Assert.Equal(160.0, mh2.X);
            Assert.Equal("Existing", mh2.Status);

            InRoadsLink p1 = project.Link("P-1");
            Assert.Equal("MH-1", p1.UpstreamID);
            Assert.Equal("MH-2", p1.DownstreamID);
            Assert.Equal(100.5, p1.InvertOut);
            // A straight pipe has two points, its begin and its end; Points[1] is the end at XEnd
            // = 160.
            Assert.Equal(2, p1.Points.Length);
            Assert.Equal(160.0, p1.Points[1].X);

            // Each element goes into the model as its domain element type.
            foreach (InRoadsManhole manhole in new[] { mh1, mh2 })
                manhole.HMId = project.CreateDomainElement(DomainElementType.ManholeElementManager);
            // CreateDomainElement returns the new element's id, which is stored on the element as
            // HMId. The managers below should then count two manholes and one conduit.
            p1.HMId = project.CreateDomainElement(DomainElementType.ConduitElementManager);

            Assert.Equal(2, dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Count);
            Assert.Equal(1, dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Count);
            // Distinct ids show that each call made a new element.
            Assert.NotEqual(mh1.HMId, mh2.HMId);
        }

        [Fact]
        public void FreeUpstreamEndIsNamedAfterItsPipeAndAMissingStatusReadsEmpty()
        {
            MakeDrainageDatabase();
            using (DaoDatabase db = new DaoDatabase())
            {
                db.OpenDatabase(mdb, false);
                Hashset pipeFields = FieldSet(db, "Pipes");
                using (DaoRecordset rs = db.OpenTable("Pipes"))
                {
                    // One MoveNext passes P-1, leaving P-2 as the current record.
                    rs.MoveNext();
                    InRoadsPipe pipe = new InRoadsPipe();
                    pipe.SetCurrentRecordset(rs, pipeFields);
                    Assert.True(pipe.Initialize());
                    // The free end FREE_ENT gets the pipe's ID in front of it, "P-2" + " " +
                    // "FREE_ENT", so every free end has a name of its own.
                    Assert.Equal("P-2 FREE_ENT", pipe.UpstreamID);
                    Assert.Equal("MH-1", pipe.DownstreamID);
                    // Status was never set for P-2, and the element reads that field as an empty
                    // string rather than null.
                    Assert.Equal(string.Empty, pipe.Status);
                }
            }
        }

        [Fact]
        public void AUtilityWithoutAnElevationPointIsRead()
        {
            using (DaoDatabase db = new DaoDatabase())
            {
                db.CreateDatabase(mdb, CultureInfo.InvariantCulture);
                // The table has only an ID column, so fields such as an elevation point are absent
                // from both the record and the field set.
                db.Execute("CREATE TABLE Utilities (ID TEXT(32))");
                using (DaoRecordset rs = db.OpenTable("Utilities"))
                {
                    rs.AddNew();
                    rs.SetFieldValue("ID", "U-1");
                    rs.Update();
                }
                Hashset utilityFields = FieldSet(db, "Utilities");
                using (DaoRecordset rs = db.OpenTable("Utilities"))
                {
                    InRoadsUtilities utility = new InRoadsUtilities();
                    utility.SetCurrentRecordset(rs, utilityFields);
                    Assert.True(utility.Initialize());
                    Assert.Equal("U-1", utility.Name);
                }
            }
        }

        [Fact]
        public void AClockwiseArcPipeRunsFromItsStartToItsEnd()
        {
            // Start (0, 10) and end (10, 0) both lie on a circle of radius 10 about the origin; a
            // Delta of −90 turns clockwise from 90° to 0°.
            InRoadsPipe pipe = new InRoadsPipe();
            pipe.XBegin = 0.0;
            pipe.YBegin = 10.0;
            pipe.XEnd = 10.0;
            pipe.YEnd = 0.0;
            pipe.Radius = 10.0;
            pipe.Delta = -90.0;

            GeometryPoint[] points = pipe.GetArcGeometry();

            // Four points split the 90° turn into three 30° steps: (0, 10); then 60°, giving
            // (10·cos 60°, 10·sin 60°) = (5, √75); then 30°, giving (√75, 5); then (10, 0).
            Assert.Equal(4, points.Length);
            Assert.Equal(5.0, points[1].X, 6);
            Assert.Equal(Math.Sqrt(75.0), points[1].Y, 6);
            Assert.Equal(Math.Sqrt(75.0), points[2].X, 6);
            Assert.Equal(5.0, points[2].Y, 6);
        }
    }
}
