/*
 * An editable field whose values live in one column of a DataTable, addressed by position in a
 * DataView. For each id, the key stored in the view's first column locates the backing row in the
 * column's table. Reads turn DBNull into the default value given at construction, and writes store
 * the object or DBNull. The field also carries per-curve metadata (guid, return event, id, notes,
 * label) that is set from outside and not stored in the table.
 */
using System;
using System.Collections;
using System.Data;

using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Support.StormEvents
{
    public class IDFCollectionField : IEditField, IIDFCollectionField
    {
        #region Data

        private DataColumn m_dataColumn;
        private DataView m_dataView;
        private ICollectionFieldListManager m_cflm;
        private string m_stringNotes;
        private string m_stringLabel;
        private Guid m_guid;
        private double m_doubleReturnEvent;
        private int m_intIndex;

        #endregion

        #region Constructor

        /// <summary>
        /// Only references are kept here; the table is not touched until a value is read or
        /// written.
        /// </summary>
        public IDFCollectionField(Guid guid, DataColumn dataColumn, DataView mainDataView, FieldDataType fieldDataType, 
            object defaultValue, ICollectionFieldListManager cflm)
        {
            m_guid = guid;
            m_dataColumn = dataColumn;
            m_dataView = mainDataView;
            m_cflm = cflm;
            FieldDataType = fieldDataType;
            DefaultValue = defaultValue;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Updated the main data view and data column to sync up with rowGuid in the field
        /// </summary>
        /// <param name="column">New data column for reflecting the data in the data view</param>
        /// <param name="dataView">New dataview to reflect the fields.</param>
        public void Update(DataColumn column, DataView dataView)
        {
            // Column and view are swapped together because an id indexes the view while the key
            // read from it is looked up in the column's table.
            m_dataColumn = column;
            m_dataView = dataView;
        }

        #endregion

        #region Protected methods

        protected object GetValueImpl(int id)
        {
            // The id is a view position, not a row key, so sorting or filtering the view changes
            // which row an id reaches. Item 0 is cast to int and passed to Rows.Find, which
            // searches the table's primary key.
            int myindex = (int)MainDataView[id][0];
            DataRow row = DataColumn.Table.Rows.Find(myindex);
            object val = row[DataColumn];
            // A cell never written holds DBNull, so a Boolean field built with default false reads
            // as false.
            if (val == DBNull.Value)
                return DefaultValue;
            else
                return val;
        }

        protected DataView MainDataView
        {
            get { return m_dataView; }
        }

        protected DataColumn DataColumn
        {
            get { return m_dataColumn; }
        }

        protected ICollectionFieldListManager IDFCollectionFieldListManager
        {
            get { return m_cflm; }
        }
        #endregion

        #region IField Members

        public virtual object GetValue(int id) { return GetValueImpl(id); }

        public IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary ht = new Hashtable(ids.Count);
            for (int i = 0; i < ids.Count; i++)
            {
                int id = ids[i];
                ht[id] = GetValue(id);
            }
            return ht;
        }

        public IDictionary GetValues()
        {
            // Ids run from 0 to the list manager's Count minus one, each read through GetValue, so
            // the result is keyed by view position.
            IDictionary ht = new Hashtable(IDFCollectionFieldListManager.Count);
            for (int i = 0; i < IDFCollectionFieldListManager.Count; i++)
            {
                ht[i] = GetValue(i);
            }
            return ht;
        }

        #endregion
        #region IEditField Members

        public virtual void SetValues(SetValuesOperation operation, object value)
        {
            throw new ApplicationException("SetValues not supported."); 
        }

        public virtual void SetValue(int id, object value)
        {
            try
            {
                // An id past the end of the view is ignored. Any other exception here is traced at
                // Release level and swallowed, so a failed write leaves the old value and the
                // caller is not told.
                if (id >= MainDataView.Count)
                    return; 
                int SelfIndex = (int)MainDataView[id][0];
                DataRow row = DataColumn.Table.Rows.Find(SelfIndex);
                if (value != null)
                {
                    row[DataColumn] = value;            //keep as generic object so setting to False will be false
                }
                else
                {
                    // Null is stored as DBNull, which GetValueImpl later turns back into
                    // DefaultValue.
                    row[DataColumn] = DBNull.Value;
                }
            }
            catch (Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SetValue", ex);
            }
        }

        public double GetDoubleValue(int id)
        {
            // This is an unboxing cast, so it works only when the stored value or default is a
            // boxed double; on a Boolean field it throws InvalidCastException.
            return (double) GetValue(id);
        }

        public void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            // With no ids to filter, every position from 0 to Count minus one is written. Each
            // goes through SetValue, so ids beyond the view are skipped.
            HmIDCollection source = filterContextCollection.IdsToFilter;
            if (source == null)
            {
                source = new HmIDCollection(IDFCollectionFieldListManager.Count);
                for (int i = 0; i < IDFCollectionFieldListManager.Count; i++)
                {
                    source.Add(i);
                }
            }
            foreach (int Id in source)
            {
                SetValue(Id, value);
            }
        }

        #endregion

        #region IIDFField Members

        public Guid Guid
        {
            get { return m_guid; }
        }

        public double ReturnEvent
        {
            get
            {
                return m_doubleReturnEvent;
            }
            set
            {
                m_doubleReturnEvent = value;
            }
        }

        public int Id
        {
            get { return m_intIndex;}
            set { m_intIndex = value; }
        }

        public string Notes
        {
            get
            {
                return m_stringNotes;
            }
            set
            {
                m_stringNotes = value;
            }
        }

        public string Name
        {
            // The name comes from the current column, so it changes after Update with a different
            // column.
            get { return DataColumn.ColumnName; }
        }

        public FieldDataType FieldDataType { get; private set; }
        
        public string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value; }
        }

        public string Category
        {
            // Category is always empty and the setter discards what it is given.
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public object DefaultValue { get; private set; }
        

        public Type Type
        {
            get
            {
                // The CLR type is derived from FieldDataType, so a field built with
                // FieldDataType.Boolean reports its type through TypeLibrary's mapping.
                return TypeLibrary.TypeFromFieldDataType(FieldDataType);
            }
        }

        public virtual string TypeCategory
        {
            get 
            {
                return String.Empty; 
            }
        }

        public virtual Unit StorageUnit
        {
            get
            {
                return Unit.None;
            }
        }
        public IChoiceValidater Validater
        {
            get { return ChoiceValidaterFactory.Current.None(); }
        }

        #endregion
    }
}
