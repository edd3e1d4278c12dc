/*
 * Tests DaoGenericDataConnection on Jet .mdb files. They cover creating a model and adding schema
 * and data to it, reopening it, finding duplicate labels, clearing external IDs, deleting a
 * collection field, and upgrading a file with an older core schema version. Each test uses its own
 * GUID-named file, deleted in Dispose, and the class shares the "ModelDatabase" collection with
 * the change-log tests, so xUnit runs them one at a time. NewJetModel is the shared set-up of a
 * schema type with a pipe element type and named data sets.
 */
using System;
using System.IO;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.DataObjects.Dao;
using Xunit;

namespace Syrofen.Domain.DataObjects.Tests
{
    /// <summary>
    /// A Jet (.mdb) model database, as older releases kept models: made by the Jet connection from
    /// its core tables, written, and opened again as a legacy model is.
    /// </summary>
    [Collection("ModelDatabase")]
    public class JetModelDatabaseTests : IDisposable
    {
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model131-" + Guid.NewGuid().ToString("N") + ".mdb");

        public void Dispose()
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        [Fact]
        public void JetProfilesGetTheProfileSelectionSetBroker()
        {
            DaoGenericDataConnection connection = new DaoGenericDataConnection();
            connection.NewDataSource(fileName);
            // The cast throws if the Profile broker is not a selection-set broker, so the test
            // checks both its kind and its SelectionSetType.
            Assert.Equal(SelectionSetType.Profile, ((ISelectionSetManagerDataBroker)connection.ModelingElementManagerDataBroker(ModelingElementType.Profile, 0)).SelectionSetType);
            connection.Close();
        }

        [Fact]
        public void JetDatabaseKeepsElementsAndScenarioAcrossReopen()
        {
            DaoGenericDataConnection connection = new DaoGenericDataConnection();
            connection.NewDataSource(fileName);

            // The data set type and pipe element type are added inside a schema edit; the data
            // set, scenario and pipe are added after it ends.
            connection.BeginSchemaEdit();
            int typeID = connection.DomainDataSetTypeDataBroker.Add("Storm", 0);
            connection.ActiveDataSetTypeID = typeID;
            int pipeTypeID = connection.DomainElementTypeDataBroker.Add("Pipe", DomainElementShapeType.Polyline);
            connection.EndSchemaEdit();

            int dataSetID = connection.DomainDataSetDataBroker.Add(typeID, "Model");
            int scenarioID = connection.ScenarioManagerDataBroker.Add("Base", dataSetID, 0);
            int pipeID = connection.DomainElementManagerDataBroker(pipeTypeID).Add("P-1", dataSetID, pipeTypeID);
            // The first connection is closed so the second one reads only what was written to the
            // file.
            connection.Close();

            DaoGenericDataConnection reopened = new DaoGenericDataConnection();
            // Only FileName is set here, without NewDataSource; the file is checked as a data
            // source at the current schema version before it is opened.
            reopened.FileName = fileName;
            Assert.True(reopened.IsDataSource());
            Assert.False(reopened.IsPreviousSchemaVersion());
            reopened.Open();
            // The active type is set after Open, before the type's data is read back.
            reopened.ActiveDataSetTypeID = typeID;
            Assert.Equal("Storm", reopened.DomainDataSetTypeDataBroker.GetName(typeID));
            Assert.Equal(pipeTypeID, reopened.DomainElementTypeDataBroker.GetId("Pipe"));
            // One broker reads back the labels of both the scenario and the pipe by their IDs.
            Assert.Equal("Base", reopened.ModelingElementDataBroker.Label(scenarioID));
            Assert.Equal("P-1", reopened.ModelingElementDataBroker.Label(pipeID));
            reopened.Close();
        }

        /// <summary>
        /// A new Jet model of one schema type with a pipe type, whose data sets are named as given.
        /// </summary>
        private DaoGenericDataConnection NewJetModel(out int typeID, out int pipeTypeID, params string[] dataSetNames)
        {
            DaoGenericDataConnection connection = new DaoGenericDataConnection();
            connection.NewDataSource(fileName);
            connection.BeginSchemaEdit();
            typeID = connection.DomainDataSetTypeDataBroker.Add("Storm", 0);
            connection.ActiveDataSetTypeID = typeID;
            pipeTypeID = connection.DomainElementTypeDataBroker.Add("Pipe", DomainElementShapeType.Polyline);
            connection.EndSchemaEdit();
            // Each name becomes one data set of the new type, in the order given; no scenario is
            // added, so callers add their own.
            foreach (string name in dataSetNames)
                connection.DomainDataSetDataBroker.Add(typeID, name);
            return connection;
        }

        [Fact]
        public void NewSchemaTypeHasNoNotesAndTheModelOneBaseScenario()
        {
            int typeID, pipeTypeID;
            DaoGenericDataConnection connection = NewJetModel(out typeID, out pipeTypeID, "Model");
            // The model has a single data set named "Model", so it is the first ID returned.
            int dataSetID = connection.DomainDataSetDataBroker.DomainDataSetIDs(typeID)[0];
            connection.ScenarioManagerDataBroker.Add("Base", dataSetID, 0);

            Assert.Null(connection.DomainDataSetTypeDataBroker.GetNotes(typeID));
            // The scenario was added with 0 as its parent, and ChildCount(0) counts exactly that
            // one.
            Assert.Equal(1, connection.ScenarioManagerDataBroker.ChildCount(0));
            connection.Close();
        }

        [Fact]
        public void DuplicateLabelsIgnoringBlanksAndExternalIDsClearedPerDataSet()
        {
            int typeID, pipeTypeID;
            DaoGenericDataConnection connection = NewJetModel(out typeID, out pipeTypeID, "First", "Second");
            IDomainDataSetDataBroker dataSets = connection.DomainDataSetDataBroker;
            int first = dataSets.DomainDataSetIDs(typeID)[0], second = dataSets.DomainDataSetIDs(typeID)[1];
            IModelingElementManagerDataBroker pipes = connection.DomainElementManagerDataBroker(pipeTypeID);
            // The first data set gets two pipes labelled P-1 and two with blank labels; the second
            // data set gets one more P-1.
            int pipe1 = pipes.Add("P-1", first, pipeTypeID);
            int pipe2 = pipes.Add("P-1", first, pipeTypeID);
            pipes.Add("", first, pipeTypeID);
            pipes.Add("", first, pipeTypeID);
            int otherPipe = pipes.Add("P-1", second, pipeTypeID);

            // Only the two P-1 pipes of the first data set come back: the blank labels are not
            // reported, and the P-1 in the second data set is not counted. The result is sorted
            // because its order is not part of the check.
            HmIDCollection duplicates = dataSets.GetElementIDsWithDuplicateLabels(first, ModelingElementType.DomainElement, null, true);
            Assert.Equal(new[] { pipe1, pipe2 }, duplicates.ToArray().OrderBy(id => id));

            // Clearing one data set's external IDs leaves those of the other data set.
            dataSets.AddExternalIDs(pipe1, ExternalIDType.PersistentElementPath, new[] { "first/P-1" });
            dataSets.AddExternalIDs(otherPipe, ExternalIDType.PersistentElementPath, new[] { "second/P-1" });
            // Only the first data set is cleared; the second data set's pipe keeps its path.
            dataSets.ClearAllExternalIDs(first, ExternalIDType.PersistentElementPath);
            Assert.Empty(dataSets.GetExternalIDs(pipe1, ExternalIDType.PersistentElementPath));
            Assert.Equal(new[] { "second/P-1" }, dataSets.GetExternalIDs(otherPipe, ExternalIDType.PersistentElementPath));
            connection.Close();
        }

        // A field of a scenario type's collection (a list of pumps) is removed again: its column
        // leaves the collection's table.
        [Fact]
        public void JetSystemCollectionMemberCanBeDeleted()
        {
            int typeID, pipeTypeID;
            DaoGenericDataConnection connection = NewJetModel(out typeID, out pipeTypeID);
            connection.BeginSchemaEdit();
            // A collection field Pumps with two real members, Flow and Head, is added for a new
            // alternative type; the members are stored as columns of the collection's table.
            int altTypeID = connection.AlternativeTypeDataBroker.Add("Operational", typeID);
            ISystemRecordFieldTypeDataBroker fields = connection.SystemRecordFieldTypeDataBroker;
            int pumps = fields.Add("Pumps", altTypeID, FieldDataType.Collection);
            int flow = fields.AddFieldTypeForCollection("Flow", altTypeID, FieldDataType.Real, pumps);
            fields.AddFieldTypeForCollection("Head", altTypeID, FieldDataType.Real, pumps);
            // The table name is read before Flow is deleted, so the same table can be checked
            // afterwards.
            string table = fields.GetTableName(flow);
            Assert.True(DaoDataBrokerBase.FieldExists(connection.Database, table, "Flow"));

            // The delete happens inside the schema edit; the checks after EndSchemaEdit show that
            // only the Flow column left the table and Head stayed.
            fields.Delete(flow);
            connection.EndSchemaEdit();

            Assert.False(DaoDataBrokerBase.FieldExists(connection.Database, table, "Flow"));
            Assert.True(DaoDataBrokerBase.FieldExists(connection.Database, table, "Head"));
            connection.Close();
        }

        [Fact]
        public void OlderJetSchemaVersionIsUpgradedOnOpen()
        {
            DaoGenericDataConnection connection = new DaoGenericDataConnection();
            connection.NewDataSource(fileName);
            // The current version is kept as a string so it can be compared with the upgraded
            // file's version.
            string current = connection.CoreSchemaVersion.ToString();
            connection.Close();

            // An older file: an earlier core version, without a table that version lacked.
            using (DaoDatabase file = new DaoDatabase())
            {
                file.OpenDatabase(fileName, false, false);
                file.SetPropertyValue("HMICoreSchemaVersion", "1.0.30.0");
                file.Execute("DROP TABLE HMIDeletedTables");
            }

            DaoGenericDataConnection upgraded = new DaoGenericDataConnection();
            upgraded.FileName = fileName;
            // The stored version marks the file as older before Open; Open then recreates the
            // dropped table and writes the current version.
            Assert.True(upgraded.IsPreviousSchemaVersion());
            upgraded.Open();
            Assert.True(DaoDataBrokerBase.TableExists(upgraded.Database, "HMIDeletedTables"));
            Assert.Equal(current, upgraded.CoreSchemaVersion.ToString());
            upgraded.Close();
        }
    }
}
