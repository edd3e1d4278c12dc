// The adapter's own contracts and small classes: instance readers, writers and counters, the instance
// converter of the layer above, key generators, relationship instances, the provider choice behind a
// connection string, and its logger.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;
using Bentley.EC.SchemaMapping;
using Bentley.EC.SchemaMapping.SQLBuilder;
using Bentley.Logging;

namespace Bentley.EC.SQLAdapter
{
    /// <summary>Reads the instances a select finds; each enumeration runs the select again.</summary>
    [CLSCompliant(false)]
    public interface IInstanceReader : IEnumerable<SQLInstance>, IEnumerator<SQLInstance>
    {
        string GetStatementPreview();
    }

    /// <summary>Inserts, updates and deletes the instances of one class.</summary>
    public interface IInstanceWriter
    {
        void InsertInstance(SQLInstance instance);
        void UpdateInstance(SQLInstance instance);
        void DeleteInstance(SQLInstance instance);
    }

    /// <summary>Counts the instances of one class.</summary>
    public interface IInstanceCounter
    {
        int Count { get; }
    }

    /// <summary>Gives new primary key values for a table's insert.</summary>
    [CLSCompliant(false)]
    public interface IPrimaryKeyGenerator
    {
        Dictionary<string, object> GetNewPK(SQLPersistenceProvider caller, ECClassMap classMap, string table, params string[] columns);
    }

    /// <summary>Changes an instance the layer above made from a selected SQL instance.</summary>
    public delegate void ModifyInstanceAfterSelect(SQLInstance sqlInstance, object instance);
    /// <summary>Changes the SQL instance made from the layer above's instance before it is written.</summary>
    public delegate void ModifyInstanceBeforeCommit(object instance, SQLInstance sqlInstance);

    /// <summary>Turns the layer above's instances (and instance ids) into SQL instances and back.</summary>
    public interface ISQLInstanceConverter
    {
        SQLInstance ToSQLInstance(object instance);
        object FromSQLInstance(SQLInstance sqlInstance);
        string FromSQLInstanceID(object sqlInstanceId);
        ModifyInstanceAfterSelect ModifyInstanceAfterSelectDelegate { get; set; }
        ModifyInstanceBeforeCommit ModifyInstanceBeforeCommitDelegate { get; set; }
    }

    /// <summary>A relationship instance: its own values and its source's and target's identities.</summary>
    public class SQLRelationshipInstance : SQLInstance
    {
        private readonly SQLInstanceIdentifier m_source = new SQLInstanceIdentifier();
        private readonly SQLInstanceIdentifier m_target = new SQLInstanceIdentifier();

        public SQLInstanceIdentifier Source
        {
            get { return m_source; }
        }

        public SQLInstanceIdentifier Target
        {
            get { return m_target; }
        }
    }

    /// <summary>Counts a class's rows through SELECT COUNT(*).</summary>
    [CLSCompliant(false)]
    public class InstanceCounter : IInstanceCounter
    {
        private readonly ECClassMap m_classMap;
        private readonly SQLAdapter m_sqlAdapter;
        private readonly SQLStatementBuilder m_sqlBuilder;
        private readonly TokenSequence m_whereTokenSequence;

        public InstanceCounter(ECClassMap classMap, SQLAdapter sqlAdapter, SQLStatementBuilder sqlBuilder, TokenSequence whereTokenSequence)
        {
            m_classMap = classMap;
            m_sqlAdapter = sqlAdapter;
            m_sqlBuilder = sqlBuilder;
            m_whereTokenSequence = whereTokenSequence;
        }

        public int Count
        {
            get
            {
                StatementAndParams statement = m_sqlBuilder.GetCountStatement(m_classMap, m_whereTokenSequence);
                DataReader reader = m_sqlAdapter.ExecuteStatement(statement.Statement, statement.GetArrayOfParameters());
                try
                {
                    return reader.Read() ? Convert.ToInt32(reader[0], CultureInfo.InvariantCulture) : 0;
                }
                finally
                {
                    reader.Close();
                }
            }
        }
    }

    /// <summary>
    /// Chooses the ADO.NET provider of a connection string. A string may name it itself with a leading
    /// "DbProvider=&lt;invariant name&gt;;" (the hint, removed before the string reaches the driver); else
    /// "Driver=" or "DSN=" means ODBC, "Provider=" OLE DB, and anything else SQL Server.
    /// </summary>
    internal sealed class DbProviderManager
    {
        private const string HintKey = "DbProvider=";
        private static readonly DbProviderManager s_instance = new DbProviderManager();

        public static DbProviderManager Instance
        {
            get { return s_instance; }
        }

        public string DetermineProviderName(string connectionString)
        {
            string trimmed = connectionString.TrimStart();
            if (trimmed.StartsWith(HintKey, StringComparison.OrdinalIgnoreCase))
            {
                int end = trimmed.IndexOf(';');
                return (end < 0 ? trimmed.Substring(HintKey.Length) : trimmed.Substring(HintKey.Length, end - HintKey.Length)).Trim();
            }
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            if (builder.ContainsKey("Driver") || builder.ContainsKey("DSN"))
                return "System.Data.Odbc";
            if (builder.ContainsKey("Provider"))
                return "System.Data.OleDb";
            return "System.Data.SqlClient";
        }

        public string RemoveHint(string connectionString)
        {
            string trimmed = connectionString.TrimStart();
            if (!trimmed.StartsWith(HintKey, StringComparison.OrdinalIgnoreCase))
                return connectionString;
            int end = trimmed.IndexOf(';');
            return end < 0 ? string.Empty : trimmed.Substring(end + 1);
        }

        public DbConnection CreateConnection(string providerName)
        {
            switch (providerName)
            {
                case "System.Data.Odbc": return OdbcFactory.Instance.CreateConnection();
                case "System.Data.OleDb": return OleDbFactory.Instance.CreateConnection();
                case "System.Data.SqlClient": return SqlClientFactory.Instance.CreateConnection();
                default: return DbProviderFactories.GetFactory(providerName).CreateConnection();
            }
        }
    }

    /// <summary>The adapter's log.</summary>
    internal static class Logger
    {
        private static readonly ILogger s_instance = LoggerFactory.createLogger("Bentley.EC.SQLAdapter");

        public static ILogger Instance
        {
            get { return s_instance; }
        }
    }
}
