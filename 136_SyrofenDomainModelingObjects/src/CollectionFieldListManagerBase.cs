/*
 * Serves as the list manager for a collection field. It turns field names into IFieldType objects
 * through the owning collection field type, caches those types, and builds a field for each
 * request through the subclass's NewField. Selection and validation go to SelectableManagerBase
 * with smart labels turned off, and selection covers positions 0 to Count-1 when no IDs are given.
 * Adding, inserting, deleting, clearing and counting items are left to subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class CollectionFieldListManagerBase : ICollectionFieldListManager, ISelectableManager
    {
        public static int NullFilterID = -1;
                
        /// <summary>
        /// Field types cached by name, filled on demand by Field; entries are never removed.
        /// </summary>
        private IDictionary fieldTypes = new System.Collections.Hashtable();
        private IFieldType collectionFieldType;
        private IDomainDataSet domainDataSet;

        protected CollectionFieldListManagerBase(IDomainDataSet domainDataSet, IFieldType collectionFieldType)
        {
            this.domainDataSet = domainDataSet;
            this.collectionFieldType = collectionFieldType;
        }

        protected virtual IFieldType FieldType(string name) { return CollectionFieldType.CollectionFieldType(name); }

        #region ICollectionFieldListManager Members

        public abstract int Add();
        public abstract int Insert(int index);
        public abstract void Delete(int index);
        public abstract void Clear();
        public abstract int Count { get; }

        /// <summary>
        /// Changes the caller's filter collection: it fills IdsToFilter with 0 to Count-1 when that
        /// is absent and turns UseSmartLabels off. Example: Count 3 gives IDs 0, 1 and 2. A null
        /// filter is replaced by a new empty one.
        /// </summary>
        public virtual IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {
            if (filterContextCollection == null) { filterContextCollection = new FilterContextCollection(); }
            if (filterContextCollection.IdsToFilter == null)
            {
                filterContextCollection.IdsToFilter = new HmIDCollection(Count);
                for (int i = 0; i < Count; i++) { filterContextCollection.IdsToFilter.Add(i); }
            }

            filterContextCollection.UseSmartLabels = false; //Smart labels are not supported in CollectionFields
            
            return SelectableManagerBase.SelectElementIDsWithDataView(filterContextCollection, sortContextCollection, null, 0, 0);   
        }

		/// <summary>
		/// A null filterContextCollection throws here, and IdsToFilter is not filled in as it is in
		/// SelectElementIDs.
		/// </summary>
		public void Validate(FilterContextCollection filterContextCollection)
		{
            filterContextCollection.UseSmartLabels = false; //Smart labels not currently supported on CollectionEditor.
			SelectableManagerBase.ValidateWithResultFields(filterContextCollection, null, 0, 0);
		}

        public IFieldCollectionDataReader GetDataReader(string queryName, FieldTypeCollection fields, IDictionary parametersMap)
        {
            // Data readers are not offered for collection fields; every call throws.
            throw new NotSupportedException();
        }

        #endregion

        #region IFieldListManager Members

        public IField Field(string name)
        {
            // A cached null counts as absent, so a name whose lookup yields null is looked up
            // again on every call.
            IFieldType fieldType = (IFieldType)FieldTypes[name];
            if (fieldType == null)
            {
                fieldType = FieldType(name);
                FieldTypes[name] = fieldType;
            }
            // Only the type is cached; NewField is called on every request, so the same name can
            // give separate field objects.
            return NewField(fieldType);
        }

        protected abstract IField NewField(IFieldType attributeType);

        public virtual FieldCollection SupportedFields()
        {
            FieldTypeCollection supportedFields = CollectionFieldType.CollectionFieldTypes();
            FieldCollection retVal = new FieldCollection(supportedFields.Count);
            // One field per collection field type, added in the order the type collection returns.
            for (int i = 0; i < supportedFields.Count; i++) { retVal.Add(Field(supportedFields[i].Name)); }
            return retVal;
        }
        #endregion

        protected IDomainDataSet DomainDataSet { get { return domainDataSet; } }
        protected IFieldType CollectionFieldType { get { return collectionFieldType; } }

        private IDictionary FieldTypes { get { return fieldTypes; } }
    }
}
