using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Collections.Domain.Nodes
{
    /// <summary>
    /// Builds CollectionFieldManagers of Customer Demand and Customer Unit Demand (allows
    /// user to create/change/delete different customer demands at each node).
    /// </summary>
    public abstract class CustomerCollectionFieldListManagerBase : ICollectionFieldListManager, Syrofen.Support.Support.IOrderedListManager, IListManager, ISelectableManager
    {
        #region Constructor
      
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerCollectionFieldListManagerBase"/> class.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="dataTable">The data table.</param>
        /// <param name="customerIDFieldName">Name of the customer ID field.</param>
        /// <param name="elementId">The element id.</param>
        public CustomerCollectionFieldListManagerBase(IDomainDataSet domainDataSet, DataTable dataTable, string customerIDFieldName, int elementId)
        {
            ElementId = elementId;
            DomainDataSet = domainDataSet;
            DataTable = dataTable;
            // Sets the locale before the view is created, so filtering and sorting in the view use
            // the invariant culture.
            DataTable.Locale = CultureInfo.InvariantCulture;

            DataView = new DataView(DataTable);

            FilterItemID = NullFilterID;

            CustomerIDFieldName = customerIDFieldName;

            FieldNames = new List<string>();
            FieldNames.Add(customerIDFieldName);

            FieldMap = new Dictionary<string, IField>();

            // The column cache has to be filled before LoadCustomers, because LoadCustomers calls
            // SupportedFields, which looks up columns by name.
            CacheFieldTypes();

            LoadCustomers();
        }

        #endregion
        #region IListInformationManager Members

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                // Counts rows as seen through the view, which hides rows marked as deleted.
                return DataView.Count;
            }
        }

        #endregion

        #region IEditableListManager Members

        /// <summary>
        /// Not supported; always returns null.
        /// </summary>
        /// <param name="aarrayArgs">The aarray args.</param>
        /// <returns></returns>
        public object Add(params object[] aarrayArgs)
        {
            return null;
        }

        /// <summary>
        /// Adds a new empty object.
        /// </summary>
        /// <returns>The index the object was added to.</returns>
        public int Add()
        {
            // AddNew gives the row an auto-numbered key. EndEdit then commits it to the table, so
            // the key exists before anything tries to look it up.
            DataRowView dataRowView = DataView.AddNew();
            // Column 1 is the parent reference. It is set only when a filter item is active;
            // otherwise it stays DBNull.
            if (FilterItemID != NullFilterID)
            {
                dataRowView[1] = FilterItemID;
            }
            dataRowView.EndEdit();
            
            return Count - 1;
        }

        #endregion

        #region IOrderedListManager Members

        /// <summary>
        /// Adds the specified position.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns>The index the object was added to.</returns>
        public int Insert(int position)
        {
            // The new row is inserted straight into the table, and AcceptChanges is called at
            // once. That way the row is not left in the Added state.
            DataRow row = DataTable.NewRow();
            if (FilterItemID != NullFilterID)
            {
                row[1] = FilterItemID;
            }
            DataTable.Rows.InsertAt(row, position);
            DataTable.AcceptChanges();

            return position;
        }      

        #endregion

        #region IEditableListManager Members

        /// <summary>
        /// Removes the specified object.
        /// </summary>
        /// <param name="index">The object to remove.</param>
        public void Delete(int index)
        {
            // The index is a position in the view. AcceptChanges removes the deleted row for good,
            // so later positions and Count stay in line with each other.
            DataView.Delete(index);

            // Accept Immediately
            // Must Call Accept Changes 
            DataTable.AcceptChanges();
        }

        #endregion

        #region IFieldCollection Members

        /// <summary>
        /// Removes all elements in the manager.
        /// </summary>
        public void Clear()
        {
            // Empties every table in the owning DataSet, not just this one. If the table has no
            // DataSet yet, the DataSet getter creates one.
            DataSet.Clear();
            DataTable.AcceptChanges();
        }

        #endregion

        #region IModelingElementManager Members

        /// <summary>
        /// Accepts the changes on the data table.
        /// </summary>
        public int Commit()
        {
            DataTable.AcceptChanges();
            return -1;
        }

        #endregion

        #region IFieldCollection Members

        /// <summary>
        /// Gets the property for the specified field.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public IField Field(string name)
        {
            // Fields are created on first request and cached. A name that has no cached column
            // gives a field with a null column.
            IField field;
            FieldMap.TryGetValue(name, out field);

            if(field == null)
            {
                field = NewField(name);
                FieldMap.Add(name, field);
            }
            return field;
        }

        /// <summary>
        /// Gets the supported modeling fields.
        /// </summary>
        public FieldCollection SupportedFields()
        {
            // Built once, from FieldNames. Only the customer ID field is listed, so index 0 is
            // always that field.
            if (Fields == null)
            {
                Fields = new FieldCollection(FieldNames.Count);
                for (int i = 0; i < FieldNames.Count; i++)
                {
                    Fields.Add(Field(FieldNames[i]));
                }
            }
            return Fields;
        }

        #endregion

        #region IElementDataReader Members

        /// <summary>
        /// Opens a reader for the element collection.
        /// </summary>
        /// <param name="queryName">Name of the query.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="parametersMap">The parameters map.</param>
        /// <returns></returns>
        public IFieldCollectionDataReader GetDataReader(string queryName, FieldTypeCollection fields, IDictionary parametersMap)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Selects the element I Ds.
        /// </summary>
        /// <param name="sortContextCollection">The sort context collection.</param>
        /// <param name="filterContextCollection">The filter context collection.</param>
        /// <returns></returns>
        public IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {
            // A null filter is replaced with an empty one. When no ids are given, every position
            // in the view is used.
            if (filterContextCollection == null)
            {
                filterContextCollection = new FilterContextCollection();
            }
            if (filterContextCollection.IdsToFilter == null)
            {
                filterContextCollection.IdsToFilter = new HmIDCollection(this.Count);
                for (int i = 0; i < this.Count; i++)
                {
                    filterContextCollection.IdsToFilter.Add(i);
                }
            }
            // Smart labels are turned off before the query, and the same is done in Validate.
            filterContextCollection.UseSmartLabels = false;
            return SelectableManagerBase.SelectElementIDsWithDataView(filterContextCollection, sortContextCollection, null, 0, 0);
        }

        /// <summary>
        /// Validates the specified filter context collection.
        /// </summary>
        /// <param name="filterContextCollection">The filter context collection.</param>
        public void Validate(FilterContextCollection filterContextCollection)
        {
            filterContextCollection.UseSmartLabels = false;
            SelectableManagerBase.ValidateWithResultFields(filterContextCollection, null, 0, 0);
        }

        #endregion

        #region Properties Supporting ICollectionFieldListManager
        /// <summary>
        /// Used by Multilevel Collection Fields to support a filter list
        /// </summary>
        public int ElementId
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the data table.
        /// </summary>
        /// <value>The data table.</value>
        public DataTable DataTable
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the data set.
        /// </summary>
        /// <value>The data set.</value>
        public DataSet DataSet
        {
            get
            {
                if (DataTable.DataSet == null)
                {
                    // Adding the table to a new DataSet means the getter never returns null. After
                    // that, the table stays in that set.
                    new DataSet().Tables.Add(DataTable);
                }
                return DataTable.DataSet;
            }
        }

        /// <summary>
        /// Gets the type of the element.
        /// </summary>
        /// <value>The type of the element.</value>
        public Type ElementType
        {
            get
            {
                return typeof(DataRow);
            }
        }
        /// <summary>
        /// Gets the data view.
        /// </summary>
        /// <value>The data view.</value>
        public DataView DataView
        {
            get;
            private set;
        }
        #endregion

        #region Protected Members

        /// <summary>
        /// Creates the fields, called by get_Field as needed.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        protected IField NewField(string name)
        {
            // Each field reads and writes its column by row key, found through this manager's
            // view.
            return new CustomerIDField(DataColumn(name), this.DataView, name);
        }
        /// <summary>
        /// Look up the column associated with the field.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        protected DataColumn DataColumn(string name)
        {
            return (DataColumn)this.dataColumns[name];
        }

        /// <summary>
        /// Gets the new attribute definition.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        protected IAttributeDefinition NewAttributeDefinition(string name)
        {
            return new DisconnectedAttributeDefinition(name, typeof(int));
        }

        /// <summary>
        /// Loads data for each customer
        /// </summary>
        protected void LoadCustomers()
        {
            // Element id 0 means there is no owning node, as in the default empty manager, so
            // nothing is loaded.
            if (ElementId == 0)
            {
                return;
            }

            IDomainElementManager demandElementManager = DomainDataSet.DomainElementManager(DemandElementTypeID);
            FilterContextCollection contexts = new FilterContextCollection();
            // Selects the demand elements whose associated element is this node.
            IField field = demandElementManager.DomainElementField("Demand_AssociatedElement", "Demand");
            contexts.Add(field, ComparisonOperator.EqualTo, ElementId);
            HmIDCollection eids = null;
            try
            {
                eids = (HmIDCollection)demandElementManager.SelectElementIDs(new SortContextCollection(), contexts);
                // Adds one row per demand element and writes the element id into the customer ID
                // column of that row.
                IEditField editField = SupportedFields()[0] as IEditField;
                for (int i = 0; i < eids.Count; i++)
                {
                    int index = Add();
                    editField.SetValue(index, eids[i]);
                }
            }
            finally
            {
                // The id collection is disposed even if the query or a write throws.
                DisposeLibrary.SafeDispose<HmIDCollection>(ref eids);
            }
        }

        /// <summary>
        /// Gets or sets the domain data set.
        /// </summary>
        /// <value>The domain data set.</value>
        protected IDomainDataSet DomainDataSet
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the field map.
        /// </summary>
        /// <value>The field map.</value>
        protected IDictionary<string, IField> FieldMap
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the fields.
        /// </summary>
        /// <value>The fields.</value>
        protected FieldCollection Fields
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the field names.
        /// </summary>
        /// <value>The field names.</value>
        protected IList<string> FieldNames
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the filter item ID.
        /// </summary>
        /// <value>The filter item ID.</value>
        protected int FilterItemID
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the name of the customer ID field.
        /// </summary>
        /// <value>The name of the customer ID field.</value>
        protected string CustomerIDFieldName
        {
            get;
            private set;
        }

        #endregion

        #region Private Members

        #region Private Methods
        /// <summary>
        /// Builds a hashtable of all columns 
        /// </summary>
        private void CacheFieldTypes()
        {
            CacheFieldTypesImpl(DataTable);
        }

        /// <summary>
        /// This does the actual recursive work of caching up the available field types.        
        /// </summary>
        /// <param name="dt">The dt.</param>
        private void CacheFieldTypesImpl(DataTable dt)
        {
            CacheDataColumnFieldTypes(dt);

            DataTable[] tables = GetDependantTables(dt);
            foreach (DataTable table in tables)
            {
                // A child collection table is not searched further. Its first column is stored
                // under its collection field name.
                if (table.ExtendedProperties.Contains("HmiIsCollectionTable"))
                {
                    // If a table lacks the name property, null is used as the Hashtable key, and
                    // that throws.
                    dataColumns[table.ExtendedProperties["HmiCollectionFieldName"]] = table.Columns[0];
                }
                else
                {
                    CacheFieldTypesImpl(table);
                }
            }
        }

        /// <summary>
        /// Adds all of the non-collection columns to the dictionary of columns
        /// available to the field collection manager.  
        /// </summary>
        /// <param name="dt">The dt.</param>
        private void CacheDataColumnFieldTypes(DataTable dt)
        {
            for (int i = 0; i < dt.Columns.Count; ++i)
            {
                DataColumn dataColumn = dt.Columns[i];
                // Only add public collection columns
                // SelectElementIDs tries to filter on internal columns that never should have increased reference 
                // count.  By filtering these out the DataColumn(name) / ElementManager_QueryColumns call will throw        
                if (!dataColumn.ExtendedProperties.Contains("HmiInternal"))
                {
                    dataColumns[dataColumn.ColumnName] = dataColumn;
                }
            }
        }
        /// <summary>
        /// Returns an array of datatables, each of these datatables holds rows that can merge 
        /// into the specified table. This can be used to simplify walking through a hierarchy of 
        /// data relationships and so forth.
        /// 
        /// If no dependent data relationships are present, this function will return an empty array. 
        /// 
        /// NOTE: The array will only live for a moment in the function, it is up to the caller to 
        /// store the data if it is important.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <returns></returns>
        private DataTable[] GetDependantTables(DataTable dt)
        {
            IList relatedTables = new ArrayList();

            DataSet ds = dt.DataSet;
            if (ds != null)
            {
                DataRelationCollection dataRelationCollection = ds.Relations;
                // Only tables after this one in the DataSet are checked. A table that comes before
                // it cannot be one of its children.
                int index = ds.Tables.IndexOf(dt);
                // We could have checked i >= 0, but since the parent isn't dependant on 
                // the table before this one, start at index + 1
                for (int i = (index + 1); i < ds.Tables.Count; ++i)
                {
                    // A child is detected only through a relation named "Parent_Child", made from
                    // the two table names.
                    string relationName = String.Format(CultureInfo.InvariantCulture, "{0}_{1}", dt.TableName, ds.Tables[i].TableName);
                    if (dataRelationCollection[relationName] != null)
                    {
                        // This table has a realtion, so is a sub child of the parent
                        relatedTables.Add(ds.Tables[i]);
                    }
                }
            }

            DataTable[] dependantTables = new DataTable[relatedTables.Count];
            relatedTables.CopyTo(dependantTables, 0);

            return dependantTables;
        }
        #endregion
        #region Private Fields

        /// <summary>
        /// A public static field that is not read-only: any code can change this sentinel, and
        /// every instance shares it.
        /// </summary>
        public static int NullFilterID = -1;

        /// <summary>
        /// The domain element type whose elements hold the demands of a node.
        /// </summary>
        private const int DemandElementTypeID = 73;

        /// <summary>
        /// Internally stores the currently cached data columns for internal reference
        /// Checking this before any returned value for a field is resolved 
        /// Allows us to look up a ColumnName from a similarly named FieldName
        /// </summary>
        private IDictionary dataColumns = new Hashtable();

        #endregion

        #endregion

    }
}
