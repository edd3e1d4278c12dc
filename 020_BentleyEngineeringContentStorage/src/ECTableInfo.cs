namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using System.Collections;
    using Bentley.EngineeringContent.Schema;
    using Bentley.EngineeringContent.Geometry;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects;
    using Bentley.Geospatial.Support;
    using Bentley.Ogc.Geometry;

    /// <summary>
    /// Readonly Table information.
    /// </summary>
    public class ECTableInfo : IECTableInfo
    {
        private string m_tableName;
        /// <summary>
        /// The list is keyed by column name, so the columns come back in sorted name order, not
        /// table order.
        /// </summary>
        private SortedList m_columns;
        private ECPrivilege m_privileges;
        private bool m_hasHistory;
        private bool m_hasValidTime;
        private bool m_isView;
        private IECTableName m_name;

        /// <summary>
        /// Readonly access to the qualified table name
        /// </summary>
        public IECTableName Name { get { return m_name; } }

        /// <summary>
        /// Readonly access to the table name raw string
        /// </summary>
        public string TableName { get { return m_tableName; } }

        /// <summary>
        /// Gets and sets the privileges
        /// </summary>
        public ECPrivilege Privileges
        {
            get { return m_privileges; }
            set { m_privileges = value; }
        }

        /// <summary>
        /// Readonly access to the columns of the table.
        /// </summary>
        public IECColumnInfo[] Columns
        {
            get
            {
                IECColumnInfo[] returnValue = null;
                // With no columns this returns null rather than an empty array, so callers must
                // check for null.
                if (0 < m_columns.Count)
                {
                    // The array is created as ECColumnInfo[], so every stored column must be an
                    // ECColumnInfo or the copy throws.
                    returnValue = new ECColumnInfo[m_columns.Count];
                    m_columns.Values.CopyTo(returnValue, 0);
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Determines whether the table has a geometry column.
        /// </summary>
        public bool HasGeometry
        {
            get
            {
                bool returnValue = false;
                foreach (IECColumnInfo column in m_columns.Values)
                {
                    // Geometry, Geography and RasterGeometry columns count as spatial;
                    // TopoGeometry columns do not.
                    if ((ECRelationalDataTypes.RELDATATYPE_Geometry == column.DataType)
                        || (ECRelationalDataTypes.RELDATATYPE_Geography == column.DataType)
                        || (ECRelationalDataTypes.RELDATATYPE_RasterGeometry == column.DataType))
                    {
                        returnValue = true;
                        break;

                    }
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Construct an ECTableInfo
        /// </summary>
        /// <param name="tableName">raw table name</param>
        public ECTableInfo(string tableName)
        {
            m_tableName = tableName;
            m_columns = new SortedList();
            m_privileges = ECPrivilege.RELPRIVILEGE_None;
            m_hasHistory = false;
            m_hasValidTime = false;
            m_isView = false;
        }

        /// <summary>
        /// Construct an ECTableInfo
        /// </summary>
        /// <param name="tableName">raw table name</param>
        /// <param name="name">Qualified table name</param>
        public ECTableInfo(string tableName, IECTableName name)
        {
            m_tableName = tableName;
            m_columns = new SortedList();
            m_privileges = ECPrivilege.RELPRIVILEGE_None;
            m_hasHistory = false;
            m_hasValidTime = false;
            // This constructor does not set m_isView, but the field already defaults to false.
            // Only this overload sets Name; the other leaves it null.
            m_name = name;
        }

        /// <summary>
        /// Add a column to the list of columns.
        /// </summary>
        /// <param name="newColumn">The Column to add</param>
        public void AddColumn(IECColumnInfo newColumn)
        {
            // A duplicate or null column name makes SortedList.Add throw.
            m_columns.Add(newColumn.ColumnName, newColumn);
        }

        /// <summary>
        /// HasHistory accessor
        /// </summary>
        public bool HasHistory { get { return m_hasHistory; } set { m_hasHistory = value; } }

        /// <summary>
        /// HasValidTime accessor
        /// </summary>
        public bool HasValidTime { get { return m_hasValidTime; } set { m_hasValidTime = value; } }

        /// <summary>
        /// IsView accessor
        /// </summary>
        public bool IsView { get { return m_isView; } set { m_isView = value; } }
    }
}
