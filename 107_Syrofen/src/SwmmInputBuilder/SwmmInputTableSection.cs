/*
 * Base for sections stored as a DataTable. Each AddField call adds a string column and records a
 * matching field definition, and each input row is a DataRow in that table. The table is created
 * on first use, which lets the base constructor's InitializeFields add columns before this class's
 * constructor runs InitializeHeader. Lookups build DataTable.Select filters, and the first column
 * serves as the element ID.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;

namespace Syrofen.SwmmInputBuilder
{
    public abstract class SwmmInputTableSection : SwmmInputSection
    {
        #region Fields

        private DataTable m_dataTable;
        /// <summary>
        /// Maps each column label to its SwmmField or SwmmUnitizedField. Every SwmmInputRow this
        /// section creates shares this table and reads it in SetValue.
        /// </summary>
        private readonly Hashtable m_SwmmFieldDefinitions = new Hashtable();
        private string m_stringSectionHeader = string.Empty;
        private DataColumn m_PrimaryKeyColumn;
        private bool _IsCurrentlyCaching;

        #endregion Fields

        #region Constructors

        public SwmmInputTableSection(string sectionLabel) :
            base (sectionLabel)
        {
            InitializeHeader();
        }

        #endregion Constructors

        #region Methods

        protected abstract void InitializeHeader();

        public abstract int RowCount { get; }
 
        /// <summary>
        /// Returns the attribute value from the first row whose first column equals elementID, or
        /// null when no row matches. Quotes in the ID are doubled for the filter, so A'1 becomes
        /// 'A''1'. A null ID searches for an empty string.
        /// </summary>
        public object GetValue(string elementID, string attribute)
        {
            DataRow[] res = DataTable.Select(PrimaryKeyColumn.ColumnName + " = '" + (elementID ?? string.Empty).Replace("'", "''") + "'");
            return res.Length == 0 ? null : res[0][attribute];
        }

        public abstract string GetValue(int rowIndex, string attribute);

        public SwmmField this[string fieldName]
        {
            get
            {
                if (m_SwmmFieldDefinitions.Contains(fieldName))
                {
                    return (SwmmField)m_SwmmFieldDefinitions[fieldName];
                }
                return null;
            }
        }

        /// <summary>
        /// The field name goes into the filter unquoted, so it must be a plain column name.
        /// m_dataTable is read directly, so an AddField call must already have created the table.
        /// </summary>
        public virtual DataRow[] GetRowsWhere(string fieldName, string val)
        {
            string filterExpression = string.Format("{0} = '{1}'", fieldName, (val ?? string.Empty).Replace("'", "''"));
            return m_dataTable.Select(filterExpression);
        }

        /// <summary>
        /// Calls CacheIfNecessary before adding, then appends a row that carries the column
        /// defaults and wraps it.
        /// </summary>
        public virtual SwmmInputRow NewInputRow()
        {
            CacheIfNecessary();
            DataRow dr = DataTable.NewRow();
            DataTable.Rows.Add(dr);
            return CreateSwmmInputRowFromDataRow(dr);
        }

        /// <summary>
        /// IsCurrentlyCaching is true only while this WriteToStream call runs, so an override can
        /// tell a cache write from a normal write.
        /// </summary>
        public virtual void WriteToCacheStream(ref StreamWriter writer)
        {
            _IsCurrentlyCaching = true;
            WriteToStream(ref writer);
            _IsCurrentlyCaching = false;
        }

        protected virtual void CacheIfNecessary()
        {
        }

        protected SwmmInputRow CreateSwmmInputRowFromDataRow(DataRow dr)
        {
            return new SwmmInputRow(dr, DataTable.Columns.Count, m_SwmmFieldDefinitions);
        }

        /// <summary>
        /// These overrides store fields as table columns and do not call the base, so the base
        /// Fields list stays empty for table sections.
        /// </summary>
        protected override void AddField(string label)
        {
            DataColumn dataColumn = DataTable.Columns.Add(label, typeof(string));
            m_SwmmFieldDefinitions.Add(label, new SwmmField(label));
        }

        protected override void AddField(string label, string defaultval)
        {
            DataColumn dataColumn = DataTable.Columns.Add(label, typeof(string));
            m_SwmmFieldDefinitions.Add(label, new SwmmField(label));
            dataColumn.DefaultValue = defaultval;
        }

        /// <summary>
        /// The units arrive as SI then US, as in AddField(INVERT, "0", Unit.Meters, Unit.Feet), and
        /// are reordered for SwmmUnitizedField. A repeated label throws from Columns.Add before its
        /// definition is recorded.
        /// </summary>
        protected override void AddField(string label, string defaultval, Support.Units.Unit siUnit, Support.Units.Unit usUnit)
        {
            DataColumn dataColumn = DataTable.Columns.Add(label, typeof(string));
            m_SwmmFieldDefinitions.Add(label, new SwmmUnitizedField(label, usUnit, siUnit));
            dataColumn.DefaultValue = defaultval;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// On first read, falls back to the table's first column and keeps it. It is null while the
        /// table has no columns.
        /// </summary>
        protected DataColumn PrimaryKeyColumn
        {
            get
            {
                if (m_PrimaryKeyColumn == null && DataTable.Columns.Count > 0)
                {
                    m_PrimaryKeyColumn = DataTable.Columns[0];
                }
                return m_PrimaryKeyColumn;
            }
        }

        /// <summary>
        /// Created lazily, named after the section label and set to the invariant culture, so
        /// Select comparisons do not depend on the machine's culture.
        /// </summary>
        protected DataTable DataTable
        {
            get
            {
                if (m_dataTable == null)
                {
                    m_dataTable = new DataTable(SectionLabel)
                                      {
                                          Locale = CultureInfo.InvariantCulture
                                      };
                }
                return m_dataTable;
            }
        }

        protected bool IsCurrentlyCaching
        {
            get { return _IsCurrentlyCaching; }
        }

        protected string SectionHeader
        {
            get
            {
                return m_stringSectionHeader;
            }
            set
            {
                m_stringSectionHeader = value;
            }
        }

        #endregion Properties
    }
}
