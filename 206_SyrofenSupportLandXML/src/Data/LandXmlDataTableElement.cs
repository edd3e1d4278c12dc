using System;
using System.Data;
using Syrofen.Support.Support;
namespace Syrofen.Support.LandXML.Data
{
    /// <summary>
    /// This class will contain all of the data needed to write 
    /// to XML
    /// </summary>
    public abstract class LandXmlDataTableElement : LandXmlDataElement
    {
        // --------------------
        // MEMBERS
        // --------------------
        
        private DataTable m_Table;
        /// <summary>
        /// Every GetValue and SetValue call acts on this row; it stays null until a row is added or
        /// selected.
        /// </summary>
        private DataRow m_CurrentRow;
        
        /// <summary>
        /// Initializes the data table. i.e. define the table columns
        /// </summary>
        protected abstract void InitializeTable();
        
        // --------------------
        // METHODS
        // --------------------
        
        /// <summary>
        /// Adds a column with the specified label, data type and default val to
        /// the data table
        /// </summary>
        protected void AddColumn(string label, Type columnType, object defaultVal)
        {
        	DataColumn col = new DataColumn(label, columnType);
        	col.DefaultValue = defaultVal;
        	m_Table.Columns.Add(col);
        }
        
        /// <summary>
        /// Returns an array of rows that match field = val.  ie. returns
        /// every row that has 'desc' = 'myDesc'
        /// </summary>
        public DataRow[] GetRows(string field, object val)
        {
            // Apostrophes in val are doubled for the DataTable filter syntax, so "O'Neil" becomes
            // 'O''Neil'.
            string qry = string.Format("{0} = '{1}'", field, val.ToString().Replace("'", "''"));
            return m_Table.Select(qry);
        }
        
        /// <summary>
        /// Adds the an element with default data and returns the index of the 
        /// element.  When the default data is changed the change is made to
        /// the element with this index 
        /// </summary>
        public int AddElement()
        {
        	// The new row becomes current and its index is returned; indexes match insertion
        	// order.
        	m_CurrentRow = m_Table.NewRow();	
            m_Table.Rows.Add(m_CurrentRow);
        	return m_Table.Rows.Count - 1;	
        }
        
        public override Type GetAttributeType(string label)
        {
        	// Throws NullReferenceException if there is no column with that label.
        	DataColumn col = m_Table.Columns[label];
        	return col.DataType;
        }
        
        /// <summary>
        /// Sets the current row using the passed in index
        /// </summary>
        public void SetCurrentRow(int index)
        {
        	m_CurrentRow = m_Table.Rows[index];
        }

        /// <summary>
        /// Sets a field value of the current row to the specified value
        /// if the field does not exist it returns.  The user of this
        /// should handle taking care of any errors for this
        /// </summary>
        public override void SetValue(string fieldName, object val)
        {
        	// An unknown field is silently ignored.
        	if (m_Table.Columns.Contains(fieldName))
        		m_CurrentRow[fieldName] = val;
        }
        
        /// <summary>
        /// Returns the value for the specified field in the data row
        /// </summary>
        public override object GetValue(string fieldName)
        {
           // Throws if no row has been added or selected yet.
           return m_CurrentRow[fieldName];	
        }
        
        // --------------------
        // CONSTRCTORS
        // --------------------
        
        public LandXmlDataTableElement(string elementName) 
            : base(elementName)
        {
            // The table has to exist before InitializeTable runs, because AddColumn writes into
            // it.
            m_Table = new DataTable(elementName);
            this.InitializeTable();
        }
        
        // --------------------
        // PROPERTIES
        // --------------------

        /// <summary>
        /// Returns the number of rows in the data table
        /// </summary>
        public virtual int ElementCount
        {
            get
            {
                return m_Table.Rows.Count;
            }
        }

    }
}
