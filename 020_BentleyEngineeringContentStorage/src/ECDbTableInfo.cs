/*
 * Builds SQL WHERE-clause fragments that pick rows of one mapped table by object key, container
 * key and class name, and orders tables by priority. Callers first set the key column lists and
 * optional class key column, then ask for an equality, IN, NOT IN or container-wide fragment. Each
 * fragment names its bind parameters from a caller-supplied base name plus a per-column suffix, so
 * the caller must bind values in the same column order. Fragments that need a key list throw
 * ApplicationException when it is not set, and the IN fragment leaves a {0} placeholder for the id
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    public class ECDbTableInfo
    {
        private string m_tableName;
        private IECDataRowDefinition m_dataRowDefinition;
        /// <summary>
        /// Key column lists are ordered: the position of a column decides which bind-name suffix it
        /// gets in the generated SQL, so reordering the list changes which parameter each column is
        /// compared to.
        /// </summary>
        private System.Collections.Generic.IList<IECColumnDefinition> m_objectKeyColumnDefinition;
        private System.Collections.Generic.IList<IECColumnDefinition> m_containerKeyColumnDefinition;
        private IECColumnDefinition m_classKeyColumnDefinition;
        private bool m_hasSpatialColumn;
        private bool m_isSingleton;
        private bool m_isView;
        private bool m_useCompositeSurface;
        /// <summary>
        /// Sort key used by TablePriorityComparer; lower values sort first.
        /// </summary>
        private double m_priorityLevel;
        private IDictionary m_properties;

        public static IComparer TablePriorityComparer { get { return m_tablePriorityComparer; } }
        public string TableName { get { return m_tableName; } }
        public IECDataRowDefinition DataRowDefinition { get { return m_dataRowDefinition; } }
        public System.Collections.Generic.IList<IECColumnDefinition> ObjectKeyColumnDefinition { get { return m_objectKeyColumnDefinition; } set { m_objectKeyColumnDefinition = value; } }
        public System.Collections.Generic.IList<IECColumnDefinition> ContainerKeyColumnDefinition { get { return m_containerKeyColumnDefinition; } set { m_containerKeyColumnDefinition = value; } }
        public IECColumnDefinition ClassKeyColumnDefinition { get { return m_classKeyColumnDefinition; } set { m_classKeyColumnDefinition = value; } }
        public bool HasSpatialColumn { get { return m_hasSpatialColumn; } set { m_hasSpatialColumn = value; } }
        public bool IsSingleton { get { return m_isSingleton; } set { m_isSingleton = value; } }
        public bool IsView { get { return m_isView; } set { m_isView = value; } }
        public bool UseCompositeSurface { get { return m_useCompositeSurface; } set { m_useCompositeSurface = value; } }
        public double PriorityLevel { get { return m_priorityLevel; } set { m_priorityLevel = value; } }
        public IDictionary Properties { get { return m_properties; } }

        /// <summary>
        /// Starts with no key columns, so every SQL builder that needs the object or container key
        /// throws until the matching property is assigned; IsSingleton starts true and
        /// PriorityLevel starts at 1.0.
        /// </summary>
        public ECDbTableInfo(string tableName)
        {
            m_tableName = tableName;
            m_dataRowDefinition = new ECDataRowDefinition();
            m_objectKeyColumnDefinition = null;
            m_containerKeyColumnDefinition = null;
            m_classKeyColumnDefinition = null;
            m_hasSpatialColumn = false;
            m_isSingleton = true;
            m_useCompositeSurface = false;
            m_priorityLevel = 1.0;
            m_isView = false;
            m_properties = new Hashtable();
        }

        public string GetSQLIdString(string instanceIdBindName, string containerIdBindName, Bentley.ECObjects.Schema.IECClass classDefinition, bool tableQualifyColumns)
        {
            bool needAnd = false;
            // Only a null list throws here; an empty object key list is accepted and simply adds
            // no object-key group.
            if (null == m_objectKeyColumnDefinition)
            {
                string msg = StringResourceManager.GetString("RequiredMemberNotSet");
                string whereClause = string.Format(msg, "Object key column definition");
                throw new System.ApplicationException(whereClause);
            }
            StringBuilder strBldr = new StringBuilder();
            if (null != instanceIdBindName && null != m_objectKeyColumnDefinition && 0 < m_objectKeyColumnDefinition.Count)
            {
                needAnd = AddIdEqualsExpression(instanceIdBindName, tableQualifyColumns, m_objectKeyColumnDefinition, strBldr);
            }
            if (null != containerIdBindName && null != m_containerKeyColumnDefinition && 0 < m_containerKeyColumnDefinition.Count)
            {
                if (needAnd)
                    strBldr.Append(" AND ");
                AddIdEqualsExpression(containerIdBindName, tableQualifyColumns, m_containerKeyColumnDefinition, strBldr);
            }
            // The class test compares with the class name as a literal rather than a bind
            // parameter.
            if (null != m_classKeyColumnDefinition)
            {
                strBldr.Append(" AND ");
                if (tableQualifyColumns)
                {
                    strBldr.Append(TableName);
                    strBldr.Append(".");
                }

                strBldr.Append(m_classKeyColumnDefinition.ColumnName);
                strBldr.Append(" = ");
                // Single quotes inside the name are doubled to escape them, so a class named Tee's
                // is written as 'Tee''s'.
                strBldr.Append("'" + classDefinition.Name.Replace("'", "''") + "'");
            }
            return strBldr.ToString();
        }

        /// <summary>
        /// Returns only the object-key part, in the form built by AddIdInExpression, or an empty
        /// string when the bind name is null or the list is empty.
        /// </summary>
        public string GetSQLIdInString(string instanceIdBindName, Bentley.ECObjects.Schema.IECClass classDefinition, bool tableQualifyColumns)
        {
            if (null == m_objectKeyColumnDefinition)
            {
                string msg = StringResourceManager.GetString("RequiredMemberNotSet");
                string whereClause = string.Format(msg, "Object key column definition");
                throw new System.ApplicationException(whereClause);
            }
            StringBuilder strBldr = new StringBuilder();

            if (null != instanceIdBindName && null != m_objectKeyColumnDefinition && 0 < m_objectKeyColumnDefinition.Count)
            {
                AddIdInExpression(instanceIdBindName, tableQualifyColumns, m_objectKeyColumnDefinition, strBldr);
            }
            return strBldr.ToString();
        }

        public string GetSubFeatureCleanupSQLIdString(string containerIdBindName, string instanceIdBindPrefix, int instanceIdCount, bool tableQualifyColumns)
        {
            if (null == m_objectKeyColumnDefinition || 0 == m_objectKeyColumnDefinition.Count)
            {
                string msg = StringResourceManager.GetString("RequiredMemberNotSet");
                string whereClause = string.Format(msg, "Object key column definition");
                throw new System.ApplicationException(whereClause);
            }
            if (null == m_containerKeyColumnDefinition || 0 == m_containerKeyColumnDefinition.Count)
            {
                string msg = StringResourceManager.GetString("RequiredMemberNotSet");
                string whereClause = string.Format(msg, "Container key column definition");
                throw new System.ApplicationException(whereClause);
            }
            StringBuilder strBldr = new StringBuilder();
            AddIdEqualsExpression(containerIdBindName, tableQualifyColumns, m_containerKeyColumnDefinition, strBldr);
            strBldr.Append(" AND ");
            AddIdNotInExpression(instanceIdBindPrefix, instanceIdCount, tableQualifyColumns, m_objectKeyColumnDefinition, strBldr);
            return strBldr.ToString();
        }

        private bool AddIdNotInExpression(string bindNameBase, int instanceIdCount, bool tableQualifyColumns, System.Collections.Generic.IList<IECColumnDefinition> keyColumnDefinition, StringBuilder outputString)
        {
            int idLevel = 0;
            bool needAnd = false;
            foreach (IECColumnDefinition columnDef in keyColumnDefinition)
            {
                if (needAnd)
                    outputString.Append(" AND ");
                else
                {
                    outputString.Append("(");
                    needAnd = true;
                }
                if (tableQualifyColumns)
                {
                    outputString.Append(TableName);
                    outputString.Append(".");
                }
                outputString.Append(columnDef.ColumnName);
                outputString.Append(" NOT IN (");
                bool bNeedAnd = false;
                // Incremented before the inner loop, so the first column sees 1 and gets no
                // suffix.
                idLevel++;
                for (int i = 0; i < instanceIdCount; i++)
                {
                    if (bNeedAnd)
                        outputString.Append(" ,");
                    outputString.Append(bindNameBase);
                    if (1 < idLevel)
                        outputString.Append("_" + idLevel);
                    outputString.Append(i);
                    bNeedAnd = true;
                }
                outputString.Append(")");
            }
            if (0 < idLevel)
                outputString.Append(")");
            return needAnd;
        }

        internal bool AddIdEqualsExpression(string bindNameBase, bool tableQualifyColumns, System.Collections.Generic.IList<IECColumnDefinition> keyColumnDefinition, StringBuilder outputString)
        {
            int idLevel = 0;
            bool needAnd = false;
            foreach (IECColumnDefinition columnDef in keyColumnDefinition)
            {
                if (needAnd)
                    outputString.Append(" AND ");
                else
                {
                    outputString.Append("(");
                    needAnd = true;
                }
                if (tableQualifyColumns)
                {
                    outputString.Append(TableName);
                    outputString.Append(".");
                }
                outputString.Append(columnDef.ColumnName);
                outputString.Append(" = ");
                outputString.Append(bindNameBase);
                if (0 < idLevel)
                    outputString.Append("_" + idLevel);
                idLevel++;
            }
            if (0 < idLevel)
                outputString.Append(")");

            return needAnd;
        }

        private bool AddIdInExpression(string bindNameBase, bool tableQualifyColumns, System.Collections.Generic.IList<IECColumnDefinition> keyColumnDefinition, StringBuilder outputString)
        {
            int idLevel=0;
            bool needAnd = false;

            int keyColumns = keyColumnDefinition.Count;
            if (0 < keyColumns)
                outputString.Append("(");
            else
                return needAnd;
            // Build the first n-1 portions
            for (idLevel = 0; idLevel < keyColumns-1; idLevel++)
            {
                IECColumnDefinition columnDef = keyColumnDefinition[idLevel];
                if (needAnd)
                    outputString.Append(" AND ");
                else
                    needAnd = true;
                if (tableQualifyColumns)
                {
                    outputString.Append(TableName);
                    outputString.Append(".");
                }
                outputString.Append(columnDef.ColumnName);
                outputString.Append(" = ");
                outputString.Append(bindNameBase);
                if (0 < idLevel)
                    outputString.Append("_" + idLevel);
            }

            // Build the nth
            if (needAnd)
                outputString.Append(" AND ");
            IECColumnDefinition idColumn = keyColumnDefinition[keyColumns-1];
            if (tableQualifyColumns)
            {
                outputString.Append(TableName);
                outputString.Append(".");
            }
            outputString.Append(idColumn.ColumnName);
            // The literal {0} is left in the text, so the caller has to substitute the
            // comma-separated id list in before the SQL can run.
            outputString.Append(" IN ({0}) )");

            return needAnd;
        }

        public string GetAllRowsCleanupString(string containerIdBindName, bool tableQualifyColumns)
        {
            System.Collections.Generic.IList<IECColumnDefinition> keyColumnDefinition=m_containerKeyColumnDefinition;
            if (null == keyColumnDefinition || 0 == keyColumnDefinition.Count)
            {
                string msg = StringResourceManager.GetString("RequiredMemberNotSet");
                string whereClause = string.Format(msg, "Container key column definition");
                throw new System.ApplicationException(whereClause);
            }
            StringBuilder outputString = new StringBuilder();

            int keyColumns = keyColumnDefinition.Count;
            outputString.Append('(');
            bool needAnd = false;
            for (int idLevel = 0; idLevel < keyColumns; idLevel++)
            {
                if (needAnd)
                    outputString.Append(" and ");

                if (tableQualifyColumns)
                {
                    outputString.Append(TableName);
                    outputString.Append(".");
                }
                outputString.Append(m_containerKeyColumnDefinition[idLevel].ColumnName);
                outputString.Append(" = ");
                outputString.Append(containerIdBindName);
                // needAnd is still false on the first column, so only columns after it get the "_"
                // and position suffix.
                if (needAnd)
                    outputString.Append("_" + idLevel);
                else
                    needAnd = true;
            }
            outputString.Append(')');
            
            return outputString.ToString();
        }

        /// <summary>
        /// One shared, stateless instance is created when the type is initialized and handed out by
        /// TablePriorityComparer.
        /// </summary>
        private static IComparer m_tablePriorityComparer = new ComparerByTablePriority();
        public class ComparerByTablePriority : System.Collections.IComparer
        {
            /// <summary>
            /// Orders ascending by PriorityLevel and returns 0 on ties, so the relative order of
            /// equal-priority tables depends on the sort algorithm used. Both arguments are cast
            /// directly, so anything other than an ECDbTableInfo throws InvalidCastException.
            /// </summary>
            public int Compare(object x, object y)
            {
                int rtn = 0;
                ECDbTableInfo xTableInfo = (ECDbTableInfo)x;
                ECDbTableInfo yTableInfo = (ECDbTableInfo)y;
                if (xTableInfo.PriorityLevel < yTableInfo.PriorityLevel)
                    rtn = -1;
                else if (xTableInfo.PriorityLevel > yTableInfo.PriorityLevel)
                    rtn = 1;
                return rtn;
            }
        }
    }
}
