/*
 * Builds a two-row Manholes table in a temporary Access database and creates an empty storm-sewer
 * model file. It then reads each row back into an InRoadsManhole registered in the import
 * project's ManholeMap, runs the manhole importer, and checks the model's element count, labels,
 * elevations, and structure shape and size. The import project is bound to the model's domain data
 * set, so the model is created and its schema edited before the project is built. Dispose closes
 * the model and removes both temporary files.
 */
using System;
using System.Globalization;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.StormSewer;
using Syrofen.InRoads.Import;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.InRoads.Tests
{
    /// <summary>
    /// The manhole step of the drainage import as InRoadsImporter runs it (AddManholes), on a model
    /// made from 139's storm-sewer schema: the manholes of a drainage database (.mdb, made through the
    /// DAO stand-in) are read, and the program's manhole importer puts them into the model with their
    /// shape, size and elevations through the manhole processor's fields.
    /// </summary>
    public class ManholeImportStepTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets unique temporary names from a new GUID, so repeated or parallel
        /// runs do not collide; mdb holds the drainage table and model the storm-sewer model.
        /// </summary>
        private readonly string mdb = Path.Combine(Path.GetTempPath(), "mhstep163-" + Guid.NewGuid().ToString("N") + ".mdb");
        private readonly string model = Path.Combine(Path.GetTempPath(), "mhstep163-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// Kept as a field rather than a local so that Dispose can close the model even when an
        /// assertion fails partway through the test.
        /// </summary>
        private StormSewerDataSource source;

        public void Dispose()
        {
            // The model is closed before its file is deleted; the null and IsOpen checks let
            // Dispose run when the test stopped before Open.
            if (source != null && source.IsOpen())
                source.Close();
            // Either file may be absent if the test failed early, hence the Exists check before
            // each delete.
            foreach (string f in new[] { mdb, model })
                if (File.Exists(f))
                    File.Delete(f);
        }

        [Fact]
        public void DrainageManholesArriveInTheStormSewerModelWithTheirElevations()
        {
            using (DaoDatabase db = new DaoDatabase())
            {
                db.CreateDatabase(mdb, CultureInfo.InvariantCulture);
                db.Execute("CREATE TABLE Manholes (ID TEXT(32), X DOUBLE, Y DOUBLE, RimElevation DOUBLE, ChamberDepth DOUBLE, Length DOUBLE, Width DOUBLE, Shape TEXT(32), Status TEXT(20))");
                using (DaoRecordset rs = db.OpenTable("Manholes"))
                {
                    // Each row gives ID, RimElevation, Shape, Length and Width in that order: MH-1
                    // is circular with Length 4 and Width 0, and MH-2 is a box 5 by 3.5. X, Y,
                    // ChamberDepth and Status are the same for both rows.
                    foreach (object[] row in new[] { new object[] { "MH-1", 105.0, "Circular", 4.0, 0.0 }, new object[] { "MH-2", 104.0, "Box", 5.0, 3.5 } })
                    {
                        rs.AddNew();
                        rs.SetFieldValue("ID", row[0]);
                        rs.SetFieldValue("X", 100.0);
                        rs.SetFieldValue("Y", 200.0);
                        rs.SetFieldValue("RimElevation", row[1]);
                        rs.SetFieldValue("ChamberDepth", 3.0);
                        rs.SetFieldValue("Shape", row[2]);
                        rs.SetFieldValue("Length", row[3]);
                        rs.SetFieldValue("Width", row[4]);
                        rs.SetFieldValue("Status", "Existing");
                        rs.Update();
                    }
                }
                db.Close();
            }

            // The model file is created empty, then the storm-sewer data set type is added inside
            // a schema edit; StormSewerDomainDataSet is read only after EndSchemaEdit.
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, model);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            InRoadsImportProject project = new InRoadsImportProject(dataSet);
            // Units are set here before the processor below reads project.Units.
            project.SetProjectUnits(false, false);

            using (DaoDatabase db = new DaoDatabase())
            {
                db.OpenDatabase(mdb, false);
                // The set of column names travels with the recordset to every manhole read from
                // this table.
                Hashset fields = new Hashset();
                foreach (string name in db.GetTableFieldNames("Manholes"))
                    fields.Add(name);
                using (DaoRecordset rs = db.OpenTable("Manholes"))
                {
                    // Each manhole is read while the recordset sits on its row, before MoveNext
                    // advances it.
                    for (; !rs.EOF; rs.MoveNext())
                    {
                        InRoadsManhole manhole = new InRoadsManhole();
                        manhole.SetCurrentRecordset(rs, fields);
                        Assert.True(manhole.Initialize((int)DomainElementType.ManholeElementManager));
                        // As the importer's PopulateManholes: the element's user-defined data (its table name).
                        manhole.BuildUDXData(project, "Manholes", (int)DomainElementType.ManholeElementManager);
                        // The map is keyed by Name; the later lookups of MH-1 and MH-2 rely on
                        // Name coming from the ID column.
                        project.ManholeMap.Add(manhole.Name, manhole);
                    }
                }
            }

            SyrofenManholeProcessor processor = new SyrofenManholeProcessor(dataSet, project.Units);
            SyrofenInRoadsManholeImporter importer = new SyrofenInRoadsManholeImporter(project, processor);
            // CreateAllElements adds the elements to the model, and SetData then writes their
            // attributes; each manhole's HMId is read only after this.
            Assert.True(importer.CreateAllElements());
            importer.SetData();

            IDomainElementManager manholes = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            // One model element per table row.
            Assert.Equal(2, manholes.Count);
            InRoadsManhole mh1 = project.ManholeMap["MH-1"] as InRoadsManhole;
            InRoadsManhole mh2 = project.ManholeMap["MH-2"] as InRoadsManhole;
            // The label comes back as the row's ID.
            Assert.Equal("MH-2", processor.GetLabel(mh2.HMId));
            // The elevations as the storm-sewer model's own fields read them (feet).
            IField rim = manholes.DomainElementField("Physical_RimElevation", "Physical");
            IField ground = manholes.DomainElementField("Physical_GroundElevation", "Physical");
            Assert.Equal(105.0, Convert.ToDouble(rim.GetValue(mh1.HMId)), 6);
            Assert.Equal(104.0, Convert.ToDouble(rim.GetValue(mh2.HMId)), 6);
            // MH-2's ground elevation equals its rim, 104.
            Assert.Equal(104.0, Convert.ToDouble(ground.GetValue(mh2.HMId)), 6);
            // MH-2's Shape "Box" becomes the box structure type, and its Width column, 3.5,
            // reaches the box width field.
            Assert.Equal((int)GravityStructureType.Box, Convert.ToInt32(processor.GetValue("GravityStructureType", mh2.HMId)));
            Assert.Equal(3.5, Convert.ToDouble(processor.GetValue("BoxStructureType_Width", mh2.HMId)), 6);
            // MH-1's Length column, 4, becomes the circular diameter.
            Assert.Equal(4.0, Convert.ToDouble(processor.GetValue("CircularStructureType_Diameter", mh1.HMId)), 6);
        }
    }
}
