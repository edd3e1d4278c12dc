/*
 * Makes a new Jet water file to learn the current core schema version. It then uses DAO to mark
 * the file as build 10 and to add three water tables with their rows, so that opening it through
 * IdahoDataSource has early-release data to repair. After the open, the version must equal the one
 * captured first. A read-back of the file shows which fire flow and calibration run rows the
 * repair kept or added. AddElement and Column are the DAO helpers for writing element rows and
 * reading one query's IDs.
 */
using System;
using System.IO;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DataObjects.Water.Dao;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.ModelingObjects.Water.Tests
{
    /// <summary>
    /// A water model kept in a Jet (.mdb) file by an early release, opened through the water data
    /// source: its connection repairs the water tables before the core schema is brought up to date.
    /// </summary>
    public class LegacyWaterModelTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temporary file, and Dispose removes it whether or not
        /// the test passed.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "water138-" + Guid.NewGuid().ToString("N") + ".mdb");

        public void Dispose()
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        [Fact]
        public void OpeningAnEarlyJetWaterModelRepairsItsWaterTables()
        {
            DaoIdahoDataConnection connection = new DaoIdahoDataConnection();
            connection.NewDataSource(fileName);
            // Read before the file is marked old: this is the version the open must bring the file
            // back to.
            string current = connection.CoreSchemaVersion.ToString();
            connection.Close();

            // Build 10: a live and a deleted junction, each with a physical record but no fire flow
            // data row, and two calibration runs, one of them on an element of another type.
            using (DaoDatabase file = new DaoDatabase())
            {
                file.OpenDatabase(fileName, false, false);
                // The stored version is what makes the open treat the file as build 10 and run its
                // repairs.
                file.SetPropertyValue("HMICoreSchemaVersion", "1.0.10.0");
                file.Execute("CREATE TABLE BaseIdahoNode_Physical_Record (RecordID LONG, DomainElementID LONG, CONSTRAINT PrimaryKey PRIMARY KEY (RecordID))");
                file.Execute("CREATE TABLE IdahoFireFlowNode_Physical_Data (RecordID LONG, CONSTRAINT PrimaryKey PRIMARY KEY (RecordID))");
                file.Execute("CREATE TABLE CalibrationRun (SupportElementID LONG, CONSTRAINT PrimaryKey PRIMARY KEY (SupportElementID))");
                // Elements 1 and 2 are junctions, one live and one deleted. Element 3 has the type
                // ID derived from the name CalibrationRun, and element 4 is a pattern.
                AddElement(file, 1, "HMIDomainElement", "DomainElementID", "DomainElementTypeID", (int)DomainElementType.IdahoJunctionElementManager, false);
                AddElement(file, 2, "HMIDomainElement", "DomainElementID", "DomainElementTypeID", (int)DomainElementType.IdahoJunctionElementManager, true);
                AddElement(file, 3, "HMISupportElement", "SupportElementID", "SupportElementTypeID", StringLibrary.GetHashCode("CalibrationRun"), false);
                AddElement(file, 4, "HMISupportElement", "SupportElementID", "SupportElementTypeID", (int)SupportElementType.IdahoPatternElementManager, false);
                file.Execute("INSERT INTO BaseIdahoNode_Physical_Record (RecordID, DomainElementID) VALUES (10, 1)");
                file.Execute("INSERT INTO BaseIdahoNode_Physical_Record (RecordID, DomainElementID) VALUES (11, 2)");
                // Both support elements get a calibration run row, though only element 3 is of the
                // calibration run type.
                file.Execute("INSERT INTO CalibrationRun (SupportElementID) VALUES (3)");
                file.Execute("INSERT INTO CalibrationRun (SupportElementID) VALUES (4)");
            }

            IdahoDataSource source = new IdahoDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Jet4pt0);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Open();
            Assert.IsType<DaoIdahoDataConnection>(source.GetDataConnection());
            Assert.Equal(current, source.GetDataConnection().CoreSchemaVersion.ToString());
            source.Close();

            using (DaoDatabase file = new DaoDatabase())
            {
                file.OpenDatabase(fileName, false, true);
                // Record 10 belongs to live junction 1 and gains a fire flow row; record 11 of
                // deleted junction 2 gains none.
                Assert.Equal(new[] { 10 }, Column(file, "SELECT RecordID FROM IdahoFireFlowNode_Physical_Data"));
                // The row of element 4, a pattern, is dropped; the row of calibration run element
                // 3 stays.
                Assert.Equal(new[] { 3 }, Column(file, "SELECT SupportElementID FROM CalibrationRun"));
            }
        }

        /// <summary>
        /// Writes an element's base row in HMIModelingElement, labelled E- and its ID, then its row
        /// in the given domain or support table with its type ID. The deleted flag is formatted by
        /// bool.ToString as True or False, which Jet SQL reads as a boolean.
        /// </summary>
        private static void AddElement(DaoDatabase file, int id, string table, string idColumn, string typeColumn, int typeID, bool deleted)
        {
            file.Execute(string.Format("INSERT INTO HMIModelingElement (ElementID, Label, ElementType, DomainDataSetID, IsDeleted) VALUES ({0}, 'E-{0}', 1, 1, {1})", id, deleted));
            file.Execute(string.Format("INSERT INTO {0} ({1}, {2}, DomainDataSetID, IsPrototype, IsDeleted) VALUES ({3}, {4}, 1, False, {5})", table, idColumn, typeColumn, id, typeID, deleted));
        }

        /// <summary>
        /// Runs a query through a snapshot recordset and bulk loads its rows into an
        /// HmIDCollection. The collection is returned as an array so assertions can compare it with
        /// an int array.
        /// </summary>
        private static int[] Column(DaoDatabase file, string sql)
        {
            HmIDCollection ids = new HmIDCollection();
            using (DaoQueryDef query = file.CreateQueryDef(sql))
            using (DaoRecordset rs = query.OpenRecordset(RecordsetType.OpenSnapshot))
                rs.BulkLoadData(ids);
            return ids.ToArray();
        }
    }
}
