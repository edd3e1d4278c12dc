/*
 * Collection field whose value at each position is a list manager for the items nested under a
 * parent element; the stored count lives in a separate count field. GetValue reads the parent
 * element id from column 0 of the parent data view at that position and asks the subclass factory
 * for a manager filtered on it. SetValue writes only the manager's Count into the count field.
 * Bulk GetValues and SetValues throw NotSupportedException.
 */
#region Using directives


using System;
using System.Collections;
using System.Data;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class NestedCollectionFieldBase : CollectionFieldBase, ICollectionField, IField
    {
        IField countField;
        DataView parentDataView;

        public NestedCollectionFieldBase( IDomainDataSet domainDataSet, IFieldType fieldType, IField countField,
            DataView dataView, ICollectionFieldListManager collectionFieldListManager, DataView parentDataView )
            : base(domainDataSet, fieldType, dataView.Table.Columns[0], dataView, collectionFieldListManager)
        {
            this.countField = countField;
            this.parentDataView = parentDataView;
        }

        protected IField CountField
        {
            get { return countField; }
        }

        protected abstract ICollectionFieldListManager NewCollectionFieldListManager(int itemID);

        public override object GetValue(int position)
        {
            IField parentIdField = CollectionFieldListManager.Field(Name + "Count");
            parentIdField.GetValue(position);
            // Position indexes a row of the parent view whose column 0 holds the parent element
            // id; a row at position 2 holding 41 yields a manager for item 41.
            int parentElementId = (int)ParentDataView[position][0];
            return NewCollectionFieldListManager(parentElementId);
        }

        /// <summary>
        /// Only the count is stored; CountField must implement IEditField, and value must be an
        /// ICollectionFieldListManager, or the casts throw InvalidCastException.
        /// </summary>
        public override void SetValue(int itemID, object value)
        {
            ((IEditField)CountField).SetValue(itemID, ((ICollectionFieldListManager)value).Count);
        }

        public override IDictionary GetValues()
        {
            throw new NotSupportedException();
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            throw new NotSupportedException();
        }

        public override object DefaultValue
        {
            // Each call makes a new manager filtered on NullFilterID, the same as
            // GetEmptyCollectionFieldListManager.
            get { return NewCollectionFieldListManager(CollectionFieldListManagerBase.NullFilterID); }
        }

        public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
        {
            return NewCollectionFieldListManager(CollectionFieldListManagerBase.NullFilterID);
        }

        private DataView ParentDataView
        {
            [System.Diagnostics.DebuggerHidden]
            get { return parentDataView; }
        }
    }
}
