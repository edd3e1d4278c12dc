/*
 * Drives the SQL persistence provider against a throwaway SQLite database reached through ODBC.
 * The constructor creates the Pipe and Link tables and describes them in a matching table model.
 * It then builds a schema map that ties the Pipe and Node classes and the PipeToNode relationship
 * to those tables, and creates two providers over the same connection, one with a pass-through
 * converter and one without. The tests insert, update, query, count and delete instances, write
 * and read a relationship, and expect an update of a missing row to fail. Dispose releases both
 * providers and deletes the database file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using Bentley.EC.DBStructure;
using Bentley.EC.SchemaMapping;
using Bentley.EC.SchemaMapping.SQLBuilder;
using Xunit;

namespace Bentley.EC.SQLAdapter.Tests
{
    /// <summary>
    /// The adapter on a SQLite database through ODBC (unixODBC's SQLite3 driver): pipes in one table and
    /// the pipe-to-node relationship in another.
    /// </summary>
    public class SQLPersistenceProviderTests : IDisposable
    {
        /// <summary>The layer above's converter, played here by SQL instances themselves.</summary>
        private class PassThroughConverter : ISQLInstanceConverter
        {
            /// <summary>
            /// Each method hands back or casts the SQL instance it receives, so the tests can work
            /// with SQLInstance objects directly.
            /// </summary>
            public SQLInstance ToSQLInstance(object instance) { return (SQLInstance)instance; }
            public object FromSQLInstance(SQLInstance sqlInstance) { return sqlInstance; }
            public string FromSQLInstanceID(object sqlInstanceId) { return Convert.ToString(sqlInstanceId); }
            public ModifyInstanceAfterSelect ModifyInstanceAfterSelectDelegate { get; set; }
            public ModifyInstanceBeforeCommit ModifyInstanceBeforeCommitDelegate { get; set; }
        }

        /// <summary>
        /// A random file name gives each test instance its own database file.
        /// </summary>
        private readonly string m_path = Path.Combine(Path.GetTempPath(), "ecsql_" + Path.GetRandomFileName() + ".db");
        private readonly SQLPersistenceProvider m_provider;
        private readonly SQLPersistenceProvider m_withoutConverter;

        public SQLPersistenceProviderTests()
        {
            string connectionString = "Driver=SQLite3;Database=" + m_path;
            using (OdbcConnection connection = new OdbcConnection(connectionString))
            {
                connection.Open();
                foreach (string sql in new[] { "CREATE TABLE Pipe (Id INTEGER PRIMARY KEY, Label TEXT, Diameter REAL)",
                                               "CREATE TABLE Link (Id INTEGER PRIMARY KEY, PipeId INTEGER, NodeId INTEGER)" })
                    using (OdbcCommand command = new OdbcCommand(sql, connection))
                        command.ExecuteNonQuery();
            }

            Database database = new Database("Main");
            // The column types in this model must match the CREATE TABLE statements above, and the
            // first column of each table is its primary key.
            database.Tables.Add(MakeTable("Pipe", "Id", DbType.Int64, "Label", DbType.String, "Diameter", DbType.Double));
            database.Tables.Add(MakeTable("Link", "Id", DbType.Int64, "PipeId", DbType.Int64, "NodeId", DbType.Int64));
            DatabaseCollection databases = new DatabaseCollection { database };

            ECSchemaMap schemaMap = new ECSchemaMap("Net");
            ECClassMap pipe = new ECClassMap("Net", "Pipe", "Main");
            // The Id column holds the instance ID, and each property maps to a "Table.Column"
            // string.
            pipe.Instance.ID.Columns.Add(new TableColumn("Pipe", "Id"));
            pipe.PropertyMaps.Add(PropertyMap("Label", "Pipe.Label"));
            pipe.PropertyMaps.Add(PropertyMap("Diameter", "Pipe.Diameter"));
            ECClassMap node = new ECClassMap("Net", "Node", "Main");
            node.Instance.ID.Columns.Add(new TableColumn("Node", "Id"));
            ECRelationshipMap link = new ECRelationshipMap("Net", "PipeToNode", "Main");
            link.Instance.ID.Columns.Add(new TableColumn("Link", "Id"));
            // SourceKey and TargetKey name the Link columns that hold the pipe's and the node's
            // IDs.
            link.SourceKey.Add(new TableColumn("Link", "PipeId"));
            link.TargetKey.Add(new TableColumn("Link", "NodeId"));
            schemaMap.ClassMaps.Add(pipe);
            schemaMap.ClassMaps.Add(node);
            schemaMap.ClassMaps.Add(link);

            m_provider = new SQLPersistenceProvider(schemaMap, new PassThroughConverter(), databases, new[] { connectionString });
            m_withoutConverter = new SQLPersistenceProvider(schemaMap, null, databases, new[] { connectionString });
        }

        public void Dispose()
        {
            // Both providers are disposed before the database file is deleted.
            m_provider.Dispose();
            m_withoutConverter.Dispose();
            File.Delete(m_path);
        }

        /// <summary>
        /// columns holds name and DbType pairs in turn, so its length must be even, or i + 1 would
        /// run past the end. The first pair becomes the primary key.
        /// </summary>
        private static Table MakeTable(string name, params object[] columns)
        {
            Table table = new Table(name) { PrimaryKey = new PrimaryKey() };
            for (int i = 0; i < columns.Length; i += 2)
                table.Columns.Add(new Column((string)columns[i], new ColumnType((DbType)columns[i + 1])));
            table.PrimaryKey.Columns.Add(table.Columns[0]);
            return table;
        }

        private static ECPropertyMap PropertyMap(string property, string column)
        {
            ECPropertyMap map = new ECPropertyMap(property);
            map.Columns.Add(new TableColumn(column));
            return map;
        }

        private static SQLInstance Pipe(long id, string label, double diameter)
        {
            // FullName takes the form "schema:class", which matches the schema map's "Net" and
            // "Pipe".
            SQLInstance pipe = new SQLInstance { FullName = "Net:Pipe", ID = id };
            pipe.Properties["Label"] = label;
            pipe.Properties["Diameter"] = diameter;
            return pipe;
        }

        /// <summary>
        /// Each reader returned by GetInstances is enumerated in turn. The results are sorted by
        /// numeric ID so the asserts do not depend on the order of the rows.
        /// </summary>
        private List<SQLInstance> Read(TokenSequence where, params object[] ids)
        {
            List<SQLInstance> read = new List<SQLInstance>();
            foreach (IInstanceReader reader in m_provider.GetInstances(where, ids, "Net:Pipe"))
                foreach (SQLInstance instance in reader)
                    read.Add(instance);
            return read.OrderBy(i => Convert.ToInt64(i.ID)).ToList();
        }

        /// <summary>Pipes are inserted, updated, read by a property condition and by id, counted and deleted.</summary>
        [Fact]
        public void WritesAndReadsInstances()
        {
            m_provider.InsertInstance(Pipe(1, "P-1", 0.3));
            m_provider.InsertInstance(Pipe(2, "P-2", 0.15));
            // The update raises pipe 2's diameter from 0.15 to 0.45, so it now passes the Diameter
            // > 0.2 filter; without the update only P-1 would be found.
            m_provider.UpdateInstance(Pipe(2, "P-2A", 0.45));

            TokenSequence wide = new TokenSequence();
            wide.AppendPropertyReference("Diameter");
            wide.AppendRelationalOperator(ValueComparisonOperation.GreaterThan);
            wide.AppendValue(0.2);
            Assert.Equal(new[] { "P-1", "P-2A" }, Read(wide).Select(i => (string)i.Properties["Label"]));
            // A null condition with an id reads that one instance, 2 here.
            SQLInstance second = Read(null, 2L).Single();
            Assert.Equal(0.45, Convert.ToDouble(second.Properties["Diameter"]), 6);
            Assert.Equal("Net:Pipe", second.FullName);

            m_provider.DeleteInstance(Pipe(1, "P-1", 0.3));
            Assert.Equal(1, m_provider.InstancesCount(null, "Net:Pipe"));
            // Existence is checked from the class and ID, so the label and diameter passed here do
            // not matter.
            Assert.True(m_provider.InstanceExists(Pipe(2, null, 0)));
            Assert.False(m_provider.InstanceExists(Pipe(1, null, 0)));
        }

        /// <summary>Without a converter, the existence of SQL instances is still checked.</summary>
        [Fact]
        public void InstanceExistsWithoutAConverter()
        {
            m_provider.InsertInstance(Pipe(3, "P-3", 0.2));
            // The instance is inserted through the other provider; the converter-less provider
            // still finds it through the shared database.
            Assert.True(m_withoutConverter.InstanceExists(Pipe(3, null, 0)));
            Assert.False(m_withoutConverter.InstanceExists(Pipe(4, null, 0)));
        }

        /// <summary>A relationship written with its endpoints' keys is read back from the source's side.</summary>
        [Fact]
        public void WritesAndReadsRelationships()
        {
            SQLRelationshipInstance link = new SQLRelationshipInstance { FullName = "Net:PipeToNode", ID = 7L };
            link.Source.FullName = "Net:Pipe";
            link.Source.ID = 1L;
            link.Target.FullName = "Net:Node";
            link.Target.ID = 5L;
            m_provider.InsertInstance(link);

            List<SQLRelationshipInstance> read = new List<SQLRelationshipInstance>();
            // The query starts from the source side with source ID 1, which matches the link
            // written above; source ID 2 returns nothing.
            foreach (SQLInstance instance in m_provider.GetRelationshipInstances("Net:PipeToNode", "Net:Pipe", "Net:Node", null, true, null, 1L))
                read.Add((SQLRelationshipInstance)instance);

            SQLRelationshipInstance found = Assert.Single(read);
            Assert.Equal(5L, Convert.ToInt64(found.Target.ID));
            Assert.Equal("Net:Node", found.Target.FullName);
            Assert.Empty(m_provider.GetRelationshipInstances("Net:PipeToNode", "Net:Pipe", "Net:Node", null, true, null, 2L).Cast<SQLInstance>());
        }

        /// <summary>An update that finds no row fails with the number of rows it changed.</summary>
        [Fact]
        public void UpdateOfAMissingInstanceFails()
        {
            // No row has ID 9, so the UPDATE changes 0 rows and throws; the message contains the
            // statement.
            UnexpectedNumberOfRowsAffectedException error = Assert.Throws<UnexpectedNumberOfRowsAffectedException>(() => m_provider.UpdateInstance(Pipe(9, "P-9", 0.2)));
            Assert.Contains("UPDATE", error.Message);
        }
    }
}
