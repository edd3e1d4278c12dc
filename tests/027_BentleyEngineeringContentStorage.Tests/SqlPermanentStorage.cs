/*
 * Keeps pipes in a SQLite file reached through ODBC. The constructor creates the Pipe table and
 * describes that same table in memory. It maps the Net:Pipe class onto it and hands table, mapping
 * and converter to the SQL persistence provider. Writes go straight to the provider. Reads fetch
 * every Net:Pipe row and turn each back into an instance through the converter. Only the instance
 * id and the Label property are carried either way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using Bentley.EC.DBStructure;
using Bentley.EC.SchemaMapping;
using Bentley.EC.SQLAdapter;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.StorageTranslation.Tests
{
    /// <summary>
    /// The test's permanent storage (the host's part) on a SQLite database through ODBC: the pipes of the
    /// "Net" schema in one table, written and read through the EC SQL adapter (061).
    /// </summary>
    internal class SqlPermanentStorage : PermanentStorage, IDisposable
    {
        /// <summary>EC instances of one class to SQL instances and back, their properties as strings.</summary>
        private class Converter : ISQLInstanceConverter
        {
            /// <summary>
            /// The class every row read back becomes; this converter serves just one class.
            /// </summary>
            private readonly ECClass m_class;

            public Converter(ECClass ecClass)
            {
                m_class = ecClass;
            }

            public SQLInstance ToSQLInstance(object instance)
            {
                IECInstance ecInstance = (IECInstance)instance;
                // The full name is written as schema, colon and class, the same "Net:Pipe" form
                // ReadAll asks the provider for.
                SQLInstance sqlInstance = new SQLInstance { FullName = "Net:" + ecInstance.ClassDefinition.Name, ID = ecInstance.InstanceId };
                // Only Label is copied; any other property of the instance is not stored.
                sqlInstance.Properties["Label"] = ecInstance.GetAsString("Label");
                return sqlInstance;
            }

            public object FromSQLInstance(SQLInstance sqlInstance)
            {
                IECInstance instance = m_class.CreateInstance();
                instance.InstanceId = FromSQLInstanceID(sqlInstance.ID);
                // Convert.ToString gives an empty string for null or a database null, so a missing
                // Label reads back as "".
                instance.SetAsString("Label", Convert.ToString(sqlInstance.Properties["Label"]));
                return instance;
            }

            public string FromSQLInstanceID(object sqlInstanceId)
            {
                // Invariant culture keeps non-string ids machine-independent; a value of 1.5
                // becomes "1.5", never "1,5".
                return Convert.ToString(sqlInstanceId, System.Globalization.CultureInfo.InvariantCulture);
            }

            public ModifyInstanceAfterSelect ModifyInstanceAfterSelectDelegate { get; set; }
            public ModifyInstanceBeforeCommit ModifyInstanceBeforeCommitDelegate { get; set; }
        }

        private readonly SQLPersistenceProvider m_provider;
        private readonly Converter m_converter;

        public SqlPermanentStorage(string databasePath, ECClass pipe)
        {
            string connectionString = "Driver=SQLite3;Database=" + databasePath;
            using (OdbcConnection connection = new OdbcConnection(connectionString))
            {
                connection.Open();
                // There is no IF NOT EXISTS, so the command fails when the table already exists;
                // each storage needs a fresh database file.
                using (OdbcCommand command = new OdbcCommand("CREATE TABLE Pipe (Id TEXT PRIMARY KEY, Label TEXT)", connection))
                    command.ExecuteNonQuery();
            }

            // This in-memory description must agree with the CREATE TABLE above in table name,
            // column names and types.
            Table table = new Table("Pipe") { PrimaryKey = new PrimaryKey() };
            table.Columns.Add(new Column("Id", new ColumnType(DbType.String)));
            table.Columns.Add(new Column("Label", new ColumnType(DbType.String)));
            // The key refers to the same Column object that is held in the table's column list.
            table.PrimaryKey.Columns.Add(table.Columns["Id"]);
            Database database = new Database("Main");
            database.Tables.Add(table);

            // The third argument names the Database built just above, "Main".
            ECClassMap pipeMap = new ECClassMap("Net", "Pipe", "Main");
            // The instance id is mapped to the Id key column, so InstanceId is what the provider
            // writes, updates and deletes by.
            pipeMap.Instance.ID.Columns.Add(new TableColumn("Pipe", "Id"));
            ECPropertyMap label = new ECPropertyMap("Label");
            label.Columns.Add(new TableColumn("Pipe", "Label"));
            pipeMap.PropertyMaps.Add(label);
            ECSchemaMap schemaMap = new ECSchemaMap("Net");
            schemaMap.ClassMaps.Add(pipeMap);

            m_converter = new Converter(pipe);
            m_provider = new SQLPersistenceProvider(schemaMap, m_converter, new DatabaseCollection { database }, new[] { connectionString });
        }

        protected override void Insert(IECInstance instance) { m_provider.InsertInstance(instance); }
        protected override void Update(IECInstance instance) { m_provider.UpdateInstance(instance); }

        protected override void Delete(IECInstanceReference reference)
        {
            // The provider deletes by instance, so an instance holding only the id is built. The
            // cast throws if the reference's class is not an ECClass.
            IECInstance instance = ((ECClass)reference.ClassDefinition).CreateInstance();
            instance.InstanceId = reference.InstanceId;
            m_provider.DeleteInstance(instance);
        }

        public override IList<IECInstance> ReadAll()
        {
            List<IECInstance> instances = new List<IECInstance>();
            // Every reader's rows go into one list in the order the provider yields them; an empty
            // table gives an empty list.
            foreach (IInstanceReader reader in m_provider.GetInstances(new Bentley.EC.SchemaMapping.SQLBuilder.TokenSequence(), null, "Net:Pipe"))
                foreach (SQLInstance sqlInstance in reader)
                    instances.Add((IECInstance)m_converter.FromSQLInstance(sqlInstance));
            return instances;
        }

        public void Dispose()
        {
            // Only the provider holds resources; the converter has none to release.
            m_provider.Dispose();
        }
    }
}
