/*
 * Stores a per-element field in a DataColumn whose table may differ from the main view's table.
 * Rows are matched by the parent ID read from column 0 of the main DataView row at a given
 * position. Reads and writes find the backing row with FindDataRow and create one with NewDataRow
 * when none exists, so even a read can add a row. Bulk operations go through SetValuesImpl, which
 * gathers row positions and passes each to SetValueImpl. SetValueImpl reads the current value,
 * applies the arithmetic and writes the result with SetValue, so subclass overrides of GetValue
 * and SetValue apply.
 */
using System;
using System.Collections;
using System.Data;
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// This should not be used directly and should only be used for a collection where the items are
    /// stored in a related table.  CollectionStringArrayField is the exception to this rule, since that field
    /// stores all the items into one row.
    /// </summary>
    public abstract class CollectionFieldBase : SelectableFieldBase, IDataField
    {
        /// <summary>
        /// Column holding this field's values; its Table is the storage table, which may be a
        /// different table from MainDataTable.
        /// </summary>
        private DataColumn dataColumn;
        /// <summary>
        /// Main view whose row positions are the indexes that GetValue and SetValue take.
        /// </summary>
        private DataView mainDataView;
        /// <summary>
        /// Computed once in the constructor; when true, rows are found by scanning column 1 instead
        /// of by primary key.
        /// </summary>
        private bool isCollectionTable;
        private ICollectionFieldListManager collectionFieldListManager;

        /// <summary>
        /// This is the name of the main view's table, not the name of the table that holds
        /// DataColumn.
        /// </summary>
        public string TableName { get { return MainDataTable.TableName; } }

        public CollectionFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, DataColumn dataColumn, DataView mainDataView, ICollectionFieldListManager collectionFieldListManager): base(domainDataSet, fieldType)
        {            
            this.dataColumn = dataColumn;
            this.mainDataView = mainDataView;
            // A table counts as a collection table only if it differs from the main table and
            // carries the HmiIsCollectionTable extended property; any other table is searched by
            // primary key. MainDataTable and DataColumn read the fields assigned above, so this
            // line must come after those assignments.
            this.isCollectionTable = MainDataTable != DataColumn.Table && DataColumn.Table.ExtendedProperties["HmiIsCollectionTable"] != null;
            this.collectionFieldListManager = collectionFieldListManager;
        }

        public override object GetValue(int index)
        {
            // The int in column 0 of the view row is the parent ID that links to the storage row;
            // the unboxing cast throws if that cell holds DBNull or a non-int.
            int parentId = (int)MainDataView[index][0];
            
            DataRow dataRow = FindDataRow(parentId);
            // A missing storage row is created here, so reading a value can add a row to the
            // table.
            if (dataRow == null) { dataRow = NewDataRow(index, parentId); }
            object retVal = dataRow[DataColumn];
            // DBNull becomes null for callers, and SetValue turns null back into DBNull before
            // storing.
            if (retVal == System.DBNull.Value) { retVal = null; }
            return retVal;
        }

        public override void SetValue(int index, object value)
        {
            int parentId = (int)MainDataView[index][0];
            DataRow dataRow = FindDataRow(parentId);
            if (dataRow == null) { dataRow = NewDataRow(index, parentId); }
            if (value == null) { value = System.DBNull.Value; }
            dataRow[DataColumn] = value;
        }

        public override IDictionary GetValues()
        {
            // Keys are view positions 0 to Count-1 stored as boxed ints in a Hashtable.
            IDictionary retVal = new Hashtable(MainDataView.Count);
            for (int i = 0; i < MainDataView.Count; i++) { retVal[i] = GetValue(i); }
            return retVal;
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary retVal = new Hashtable(ids.Count);
            for (int i = 0; i < ids.Count; i++) 
            {
                int id = ids[i];
                // Each ID is used both as the dictionary key and as the position passed to
                // GetValue.
                retVal[id] = GetValue(id); 
            }
            return retVal;
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            SetValues(operation, value, new FilterContextCollection());
        }

        public override object Clone()
        {
            // Returns whatever the list manager builds for this Name; no state of this instance is
            // copied here.
            return CollectionFieldListManager.Field(Name);
        }

        protected override void SetValuesImpl(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            HmIDCollection ids = null;
            if (filterContextCollection != null) 
            { 
                // The filter path yields IDs from the list manager, while the null-filter path
                // below uses every row position of the main view.
                ids = (HmIDCollection)((ISelectableManager)CollectionFieldListManager).SelectElementIDs(new SortContextCollection(), filterContextCollection);
            }
            else
            {
                // Without a filter, every position of the main view is a target, in view order.
                ids = new HmIDCollection(MainDataView.Count);
                for (int i = 0; i < MainDataView.Count; i++)
                {
                    ids.Add(i);
                }
            }

            // Each ID is passed to SetValueImpl as a view position, one element at a time.
            for (int i = 0; i < ids.Count; i++) { SetValueImpl(ids[i], operation, value); }
        }
        
        /// <summary>
        /// The current value is read with GetValue and the result is written with SetValue.
        /// Example: an Integer field holding 10 with Subtract and value 3 stores 7. The casts unbox
        /// exactly, so value must be a boxed int for Integer fields and a boxed double for Real
        /// fields.
        /// </summary>
        protected virtual void SetValueImpl(int index, SetValuesOperation operation, object value)
        {
            object newValue;
            switch(operation)
            {
                case SetValuesOperation.Set: { newValue = value; break; }

                case SetValuesOperation.Add:
                {
                    switch(FieldDataType)
                    {
                        // Unboxing a null current value, which GetValue returns for DBNull, throws
                        // here.
                        case FieldDataType.Integer: { newValue = (int)GetValue(index) + (int)value; break; }                            
                        case FieldDataType.Real: { newValue = (double)GetValue(index) + (double)value; break; }
                        case FieldDataType.Text:
                        // String concatenation treats null as empty, so a null current value plus
                        // "abc" gives "abc".
                        case FieldDataType.LongText: { newValue = ((string)GetValue(index)) + ((string)value); break; }
                        default: { throw new NotSupportedException(TextManager.Current["ex_SetValuesOperatorNotSupported"]); }
                    }                    
                    break;
                }
                case SetValuesOperation.Divide:
                {
                    switch(FieldDataType)
                    {
                        // Integer division truncates (7 / 2 gives 3) and throws on zero; Real
                        // division by zero yields infinity or NaN.
                        case FieldDataType.Integer: { newValue = (int)GetValue(index) / (int)value; break; }
                        case FieldDataType.Real: { newValue = (double)GetValue(index) / (double)value; break; }
                        default: { throw new NotSupportedException(TextManager.Current["ex_SetValuesOperatorNotSupported"]); }
                    }
                    break;
                }

                case SetValuesOperation.Multiply:
                {
                    switch(FieldDataType)
                    {
                        case FieldDataType.Integer: { newValue = (int)GetValue(index) * (int)value; break; }
                        case FieldDataType.Real: { newValue = (double)GetValue(index) * (double)value; break; }
                        default: { throw new NotSupportedException(TextManager.Current["ex_SetValuesOperatorNotSupported"]); }
                    }
                    break;
                }

                case SetValuesOperation.Subtract:
                {
                    switch(FieldDataType)
                    {
                        case FieldDataType.Integer: { newValue = (int)GetValue(index) - (int)value; break; }
                        case FieldDataType.Real: { newValue = (double)GetValue(index) - (double)value; break; }
                        default: { throw new NotSupportedException(TextManager.Current["ex_SetValuesOperatorNotSupported"]); }
                    }
                   break;
                }

                default:
                {
                    // Any operation without a case above throws before anything is written.
                    throw new System.IndexOutOfRangeException();
                }
            }
           
            // The value is written once, after the switch, and only when no case threw.
            SetValue(index, newValue);           
        }

        protected DataColumn DataColumn { get { return dataColumn; } }
        protected DataView MainDataView { get { return mainDataView; } }
        protected DataTable MainDataTable { get { return MainDataView.Table; } }
        protected bool IsCollectionTable { get { return isCollectionTable; } }
        protected ICollectionFieldListManager CollectionFieldListManager { get { return collectionFieldListManager; } }

        private DataRow FindDataRow(int parentId)
        {
            // A non-collection storage table must have a primary key for Rows.Find; Find returns
            // null when no row has that key.
            if (!IsCollectionTable) { return DataColumn.Table.Rows.Find(parentId); }
            // This is a linear scan per call, and GetValues runs it once for every view position.
            foreach (DataRow row in DataColumn.Table.Rows)
            {
                // Deleted rows are skipped because reading their columns throws. Equals matches
                // only when column 1 holds a boxed int of the same value.
                if (row.RowState != DataRowState.Deleted && parentId.Equals(row[1])) { return row; }
            }
            return null;
        }

        private DataRow NewDataRow(int index, int parentId)
        {
            DataRow retVal;

            //If the DataColumn is part of a related table to the main view
            if (IsCollectionTable)
            {
                // Column 0 is passed null and column 1 gets parentId, the value FindDataRow later
                // matches on.
                retVal = DataColumn.Table.Rows.Add(new object[] { null, parentId });
            }
            else
            {
               // For an enumerated member field, the parent enumerated field is read at the same
               // index first and the value is discarded. Only the side effects of that GetValue
               // matter, such as the row creation GetValue performs in this class.
               if (FieldType.IsEnumeratedMemberField)
               {
                   IEnumeratedTypeMember enumeratedTypeMember = FieldType.ParentEnumeratedTypeMember;
                   IFieldType parentFieldType = enumeratedTypeMember.ParentFieldType;
                   CollectionFieldListManager.Field(parentFieldType.Name).GetValue(index);
               }

               // Only the parent ID is supplied, in column 0; FindDataRow finds the row again only
               // if that column is the table's primary key.
               retVal = DataColumn.Table.Rows.Add(new object[] { parentId });
            }
            return retVal;
        }
    }
}
