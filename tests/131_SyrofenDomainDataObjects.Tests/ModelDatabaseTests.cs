/*
 * Exercises the SQLite generic data connection against a real model file. Each test builds a fresh
 * file with NewDataSource and adds schema items (data set types, alternative types, element and
 * field types) between BeginSchemaEdit and EndSchemaEdit. Data sets, scenarios, alternatives and
 * elements are added only after the schema edit has ended. Some tests check results on the same
 * connection; others close it and open the file again with a new connection to see what was
 * persisted. xUnit makes a new instance for each test, so each test gets its own temporary file,
 * which Dispose deletes.
 */
using System;
using System.IO;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.SQLite;
using Xunit;

namespace Syrofen.Domain.DataObjects.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time; SchemaUpdateTests joins the same
    /// "ModelDatabase" collection, so the two classes never run together.
    /// </summary>
    [Collection("ModelDatabase")]
    public class ModelDatabaseTests : IDisposable
    {
        /// <summary>
        /// Because xUnit creates a new instance for each test, every test gets its own path; the
        /// "N" format gives 32 hex digits with no hyphens, which keeps the name short.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model131-" + Guid.NewGuid().ToString("N") + ".sqlite");

        /// <summary>
        /// xUnit calls this after each test, also after a failed one, so the temporary file is
        /// removed whatever the outcome.
        /// </summary>
        public void Dispose()
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        // The profiles (202's profiles panel) are selection sets of the profile kind: the connection's broker for the
        // profile modeling element keeps them apart from the standard selection sets.
        [Fact]
        public void ProfilesGetTheProfileSelectionSetBroker()
        {
            SqliteGenericDataConnection connection = new SqliteGenericDataConnection();
            connection.NewDataSource(fileName);
            // Both brokers are asked for with the same second argument, 0, and differ only in the
            // modeling element type; the cast also checks that the profile broker is the selection
            // set broker class.
            SqliteSelectionSetManagerDataBroker profiles = (SqliteSelectionSetManagerDataBroker)connection.ModelingElementManagerDataBroker(ModelingElementType.Profile, 0);
            SqliteSelectionSetManagerDataBroker selectionSets = (SqliteSelectionSetManagerDataBroker)connection.ModelingElementManagerDataBroker(ModelingElementType.SelectionSet, 0);
            Assert.Equal(SelectionSetType.Profile, profiles.SelectionSetType);
            Assert.Equal(SelectionSetType.Standard, selectionSets.SelectionSetType);
            connection.Close();
        }

        [Fact]
        public void NewDatabaseKeepsElementsAndScenarioAcrossReopen()
        {
            SqliteGenericDataConnection connection = new SqliteGenericDataConnection();
            connection.NewDataSource(fileName);

            connection.BeginSchemaEdit();
            // Add returns the new type's ID; the tests keep such IDs to pass to the later brokers
            // and assertions.
            int typeID = connection.DomainDataSetTypeDataBroker.Add("Storm", 0);
            // The active type is set right after the data set type exists, within the same schema
            // edit, before the alternative and element types are added.
            connection.ActiveDataSetTypeID = typeID;
            int alternativeTypeID = connection.AlternativeTypeDataBroker.Add("Physical", typeID);
            int pipeTypeID = connection.DomainElementTypeDataBroker.Add("Pipe", DomainElementShapeType.Polyline);
            connection.EndSchemaEdit();

            int dataSetID = connection.DomainDataSetDataBroker.Add(typeID, "Model");
            int scenarioID = connection.ScenarioManagerDataBroker.Add("Base", dataSetID, 0);
            // The element type ID is used twice: once to pick the element manager broker and once
            // as an argument to Add.
            int pipeID = connection.DomainElementManagerDataBroker(pipeTypeID).Add("P-1", dataSetID, pipeTypeID);
            connection.Close();

            // The reopen uses FileName and Open, not NewDataSource, so the assertions read what
            // the first connection wrote before it closed.
            SqliteGenericDataConnection reopened = new SqliteGenericDataConnection();
            reopened.FileName = fileName;
            reopened.Open();
            // The active data set type is set again on the new connection before anything typed is
            // read.
            reopened.ActiveDataSetTypeID = typeID;
            Assert.Equal("Storm", reopened.DomainDataSetTypeDataBroker.GetName(typeID));
            Assert.Equal(pipeTypeID, reopened.DomainElementTypeDataBroker.GetId("Pipe"));
            // The scenario and the pipe are both read through the one generic modeling element
            // broker, by ID alone.
            Assert.Equal("Base", reopened.ModelingElementDataBroker.Label(scenarioID));
            Assert.Equal("P-1", reopened.ModelingElementDataBroker.Label(pipeID));
            reopened.Close();
        }

        [Fact]
        public void BaseScenariosAreCountedAsChildrenOfNoScenario()
        {
            SqliteGenericDataConnection connection = new SqliteGenericDataConnection();
            connection.NewDataSource(fileName);
            connection.BeginSchemaEdit();
            int typeID = connection.DomainDataSetTypeDataBroker.Add("Storm", 0);
            connection.ActiveDataSetTypeID = typeID;
            connection.EndSchemaEdit();
            int dataSetID = connection.DomainDataSetDataBroker.Add(typeID, "Model");
            // The base scenario is added with 0 as its last argument, the same value that
            // ChildCount is asked about below.
            connection.ScenarioManagerDataBroker.Add("Base", dataSetID, 0);

            // With one base scenario under 0, the count is 1; a second base scenario added the
            // same way would make it 2.
            Assert.Equal(1, connection.ScenarioManagerDataBroker.ChildCount(0));
            connection.Close();
        }

        // A data set's field is read from its own type's table, where SetValue writes it, also
        // while another data set type is active.
        [Fact]
        public void DataSetFieldIsReadFromItsOwnTypeTable()
        {
            SqliteGenericDataConnection connection = new SqliteGenericDataConnection();
            connection.NewDataSource(fileName);
            connection.BeginSchemaEdit();
            int stormID = connection.DomainDataSetTypeDataBroker.Add("Storm", 0);
            connection.ActiveDataSetTypeID = stormID;
            // rainfall holds the Storm type's field ID, and that ID is the one later used to write
            // and read the Water data set.
            int rainfall = connection.DomainDataSetFieldTypeDataBroker.Add("Rainfall", FieldDataType.Real);
            connection.EndSchemaEdit();
            connection.BeginSchemaEdit();
            int waterID = connection.DomainDataSetTypeDataBroker.Add("Water", 0);
            connection.ActiveDataSetTypeID = waterID;
            // The Water type gets a Real field with the same name, Rainfall, in a second schema
            // edit that begins after the first has ended.
            connection.DomainDataSetFieldTypeDataBroker.Add("Rainfall", FieldDataType.Real);
            connection.EndSchemaEdit();
            // The data set is added while Water is still the active type.
            int water = connection.DomainDataSetDataBroker.Add(waterID, "W");

            connection.ActiveDataSetTypeID = stormID;
            connection.DomainDataSetDataBroker.SetValue(water, rainfall, 4.0);
            Assert.Equal(4.0, connection.DomainDataSetDataBroker.GetValue(water, rainfall));
            connection.Close();
        }

        // A scenario's system record with a collection (a list of pumps) and a plain field.
        private int NewSystemRecordModel(SqliteGenericDataConnection connection, out int pumps, out int flow, out int note, out int baseID, out int childID)
        {
            // The caller creates the connection; this helper makes the file itself, so the
            // connection must not have a data source yet.
            connection.NewDataSource(fileName);
            connection.BeginSchemaEdit();
            int typeID = connection.DomainDataSetTypeDataBroker.Add("Storm", 0);
            connection.ActiveDataSetTypeID = typeID;
            int altTypeID = connection.AlternativeTypeDataBroker.Add("Operational", typeID);
            // Pumps is a Collection field; Flow below passes its ID as the last argument and so
            // becomes a member of that collection.
            pumps = connection.SystemRecordFieldTypeDataBroker.Add("Pumps", altTypeID, FieldDataType.Collection);
            flow = connection.SystemRecordFieldTypeDataBroker.AddFieldTypeForCollection("Flow", altTypeID, FieldDataType.Real, pumps);
            // Note is a plain Real field on the same alternative type, outside the collection.
            note = connection.SystemRecordFieldTypeDataBroker.Add("Note", altTypeID, FieldDataType.Real);
            connection.EndSchemaEdit();

            int dataSetID = connection.DomainDataSetDataBroker.Add(typeID, "Model");
            baseID = connection.AlternativeManagerDataBroker(altTypeID).Add("Base", dataSetID, altTypeID);
            // The trailing baseID makes Child a child of Base, so Child inherits Base's record
            // until it gets a value of its own.
            childID = connection.AlternativeManagerDataBroker(altTypeID).Add("Child", dataSetID, altTypeID, baseID);
            return altTypeID;
        }

        // A field inside a system record collection lives in the collection's table.
        [Fact]
        public void SystemRecordCollectionMemberLivesInTheCollectionTable()
        {
            SqliteGenericDataConnection connection = new SqliteGenericDataConnection();
            int pumps, flow, note, baseID, childID;
            NewSystemRecordModel(connection, out pumps, out flow, out note, out baseID, out childID);

            // Flow has no table of its own: asking for its table name gives the collection's table
            // name.
            Assert.Equal(connection.SystemRecordFieldTypeDataBroker.GetTableName(pumps), connection.SystemRecordFieldTypeDataBroker.GetTableName(flow));
            connection.Close();
        }

        // A child scenario that gets a value of its own keeps the pumps it inherited, once each,
        // also when it inherited again in between.
        [Fact]
        public void ChildScenarioKeepsInheritedSystemCollectionWhenMadeLocal()
        {
            SqliteGenericDataConnection connection = new SqliteGenericDataConnection();
            int pumps, flow, note, baseID, childID;
            int altTypeID = NewSystemRecordModel(connection, out pumps, out flow, out note, out baseID, out childID);
            ISystemAlternativeRecordDataBroker records = connection.SystemAlternativeRecordDataBroker(altTypeID);

            // The empty table comes with the collection's columns, so "Flow" can be set by name on
            // a new row.
            System.Data.DataTable table = records.GetEmptyCollectionTable(pumps);
            System.Data.DataRow row = table.NewRow();
            row["Flow"] = 3.0;
            table.Rows.Add(row);
            // The pump row is written only to Base; Child sees it only through inheritance.
            records.SetCollectionValue(baseID, pumps, table);

            // A plain field set on Child gives Child a value of its own; the pump list must still
            // show one row, neither zero nor two.
            records.SetValue(childID, note, 1.0);
            Assert.Equal(1, records.GetCollectionValue(childID, pumps).Rows.Count);

            // Child goes back to inheriting, and the next SetValue makes it local a second time;
            // the count still has to be 1, with no copy left from the first local record.
            records.MakeRecordInherited(childID);
            records.SetValue(childID, note, 2.0);
            Assert.Equal(1, records.GetCollectionValue(childID, pumps).Rows.Count);
            // The cast unboxes, so the stored cell has to be a double holding Base's 3.0.
            Assert.Equal(3.0, (double)records.GetCollectionValue(childID, pumps).Rows[0]["Flow"]);
            connection.Close();
        }

        [Fact]
        public void OlderSchemaVersionIsUpgradedOnOpen()
        {
            SqliteGenericDataConnection connection = new SqliteGenericDataConnection();
            connection.NewDataSource(fileName);
            // The connection is closed before the raw SQLite connection below edits the same file.
            connection.Close();

            // An older file: an earlier core version, without a table that version lacked.
            using (SQLiteConnection file = new SQLiteConnection(fileName))
            {
                // The using block disposes this raw connection before the upgraded connection
                // opens the file.
                file.Open();
                // Only the core schema version row is set back; the drop below removes the one
                // table that the test checks is recreated.
                new SQLiteCommand("UPDATE HMISchemaVersionInfo SET Value = '1.0.30.0' WHERE Name = 'HMICoreSchemaVersion';", file).ExecuteNonQuery();
                new SQLiteCommand("DROP TABLE HMIDeletedTables;", file).ExecuteNonQuery();
            }

            // As the data source opens a model: the closed file reports its older version, and
            // Open brings it up to date.
            SqliteGenericDataConnection upgraded = new SqliteGenericDataConnection();
            upgraded.FileName = fileName;
            // IsPreviousSchemaVersion is asked with only FileName set, before Open, so the version
            // is read from the closed file.
            Assert.True(upgraded.IsPreviousSchemaVersion());
            upgraded.Open();
            Assert.True(SqliteLibrary.TableExists(upgraded.Connection, "HMIDeletedTables"));
            Assert.Equal("1.0.44.0", upgraded.CoreSchemaVersion.ToString());
            upgraded.Close();
        }
    }
}
