namespace Bentley.EngineeringContent.Storage.Oracle
    {
    /// <summary>
    /// A table named by its owner (the Oracle schema) and its name, as the dependent-table lists
    /// that OracleMethods.CollectDependentTables walks hold them.
    /// </summary>
    internal class DBTableName
        {
        private string m_owner;
        private string m_tableName;

        internal DBTableName(string owner, string tableName)
            {
            m_owner = owner;
            m_tableName = tableName;
            }

        public string Owner
            {
            get { return m_owner; }
            }

        public string TableName
            {
            get { return m_tableName; }
            }
        }
    }
