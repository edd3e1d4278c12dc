/*
 * Base for a database schema description. A subclass fills Tables during construction, and the
 * base turns those tables into CREATE statements or finds one by name. Upgrades are left to the
 * subclass's SchemaVersion and update statements.
 */
using System.Collections.Generic;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Support.OOP.Logging;

namespace Syrofen.Support.OOP.Data.Database
{
	public abstract class SchemaDefinitionBase
	{
		#region Construction

        public SchemaDefinitionBase()
            : this(null)
        {

        }

        public SchemaDefinitionBase(ActionLogger logger)
        {
            Logger = logger;
            // This runs before the derived constructor's body, so any values that body assigns are
            // still unset while InitializeTables executes.
            InitializeTables(); //abstract function
        }

		#endregion

        #region Database Update

        public abstract int SchemaVersion { get; }

        public abstract IList<string> GetSchemaUpdateSQLStatements(int version, FilePath databasePath);

		protected ActionLogger Logger { get; set; }

        #endregion

        #region Database Creation

        public IList<string> GetTableCreationSQLStatements()
		{
			IList<string> sqlStatements = new List<string>(Tables.Count);

			foreach (DatabaseTable table in Tables)
			{
				sqlStatements.Add(table.GetCreateSQL());
			}

			return sqlStatements;
		}

        public DatabaseTable GetTable(string tableName)
        {
            foreach (DatabaseTable table in Tables)
            {
                if (table.TableName == tableName)
                {
                    return table;
                }
            }

            // Names are matched with case-sensitive ordinal equality, and a missing name throws
            // rather than returning null.
            throw new System.Exception("Unknown tableName in SchemaDefinitionBase::GetTable().");
        }

		#region Private Data

        private IList<DatabaseTable> m_tables;

		protected IList<DatabaseTable> Tables
		{
			get
			{
				// The list is created on first use, so InitializeTables can add to it even though
				// it runs inside the base constructor.
				if (m_tables == null)
				{
					m_tables = new List<DatabaseTable>();
				}

				return m_tables;
			}
		}

		protected abstract void InitializeTables();

        #endregion

        #endregion
	}
}
