using System;
using System.Collections;
using System.Data;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Collections.Domain.Nodes 
{
    /// <summary>
    /// Field that reads and writes one column of a customer table by view position. Each position
    /// is turned into the row's primary key, and the row is then found in the table.
    /// </summary>
    public class CustomerIDField : IField, IEditField 
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerIDField"/> class.
        /// </summary>
        /// <param name="dataColumn">The data column.</param>
        /// <param name="mainDataView">The main data view.</param>
        /// <param name="name">The name.</param>
        public CustomerIDField(DataColumn dataColumn, DataView mainDataView, string name)
        {
            DataColumn = dataColumn;
            MainDataView = mainDataView;
            Name = name;
            Label = TextManager.Current[Name];
        }

        #endregion
        #region IField Members
        #region IEditField Members

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        public void SetValue(int id, object value)
        {
            // Column 0 of the view row is the auto-numbered key. An out-of-range position throws
            // here.
            int index = (int)MainDataView[id][0];
            DataRow row = DataColumn.Table.Rows.Find(index);
            // If no row has that key, the write is dropped without any error.
            if (row == null)
            {
                return;
            }
            else if (value == null)
            {
                // Null is stored as DBNull, which GetValue then reads back as 0.
                value = DBNull.Value;
            }
            // If the column is null, because its name was not cached, indexing with it throws.
            row[DataColumn] = value;
        }

        /// <summary>
        /// Sets the values.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="value">The value.</param>
        public void SetValues(SetValuesOperation operation, object value)
        {
          
        }
        #endregion

        #region IField Members
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public object GetValue(int id)
        {
            int index = (int)MainDataView[id][0];
            // As in SetValue, a missing row is checked for; it reads as the default value.
            DataRow row = DataColumn.Table.Rows.Find(index);
            if (row == null)
            {
                return DefaultValue;
            }
            object value = (row)[DataColumn];
            if (value == DBNull.Value)
            {
                // Empty cells read as integer 0, matching DefaultValue.
                return 0;
            }
            return value;
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <returns></returns>
        public IDictionary GetValues(HmIDCollection ids)
        {
            return new Hashtable();
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <returns></returns>
        public IDictionary GetValues()
        {
            return new Hashtable();
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        /// <value>The notes.</value>
        public string Notes
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        public string Category
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Integer;
            }
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>The default value.</value>
        public object DefaultValue
        {
            get
            {
                return 0;
            }
        }
        #endregion
        #endregion
        #region Properties

        private DataColumn DataColumn
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the data view.
        /// </summary>
        /// <value>The data view.</value>
        private DataView MainDataView
        {
            get;
            set;
        }
        #endregion
    }
}
