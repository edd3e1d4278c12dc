using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.ChangeLog.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.ChangeLog.Manager
{
    public class ChangeLogDataTableManager : IChangeLogDataTableManager, ISelectableManager
    {
        #region DOCUMENTATION
        /// <summary>
        /// Provides a live version of the change log data table
        /// with filtering and sorting without connecting to a database.
        /// </summary>
        /// <param name="changeLogTable">Pre-setup change log data table.</param>
        /// <param name="domainDataSet">DomainDataSet of the parent element manager.</param>
        #endregion

        public ChangeLogDataTableManager(DataTable changeLogTable, IDomainDataSet domainDataSet)
        {
            DataTable = changeLogTable;
            InitializeFields();
        }

        #region DOCUMENTATION
        /// <summary>
        /// Not supported by the change log.
        /// </summary>
        /// <param name="queryName">Query to get the data.</param>
        /// <param name="fields">Fields to retrieve from the query.</param>
        /// <param name="parametersMap">Parameters to use in the query.</param>
        /// <returns>null.</returns>
        /// <remarks>This method returns null and will return null in all cases.</remarks>
        #endregion

        public IFieldCollectionDataReader GetDataReader(string queryName, FieldTypeCollection fields, System.Collections.IDictionary parametersMap)
        {
            return null;
        }

        #region DOCUMENTATION
        /// <summary>
        /// Returns a distinct <see cref="IHmIDDelayedCollection"/> of element IDs that are
        /// in the current element manager.
        /// </summary>
        /// <param name="sortContextCollection">Sorting of elements.</param>
        /// <param name="filterContextCollection">Filtering of elements in this manager.</param>
        /// <returns>A filtered distinct collection of element IDs.</returns>
        #endregion

        public IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {
            ChangeLogFilterSortLibrary library = new ChangeLogFilterSortLibrary();
            return library.SelectElementIDs(
                this.DataTable,
                "ID",
                filterContextCollection,
                sortContextCollection);
        }

        #region DOCUMENTATION
        /// <summary>
        /// Returns IDs at the based on the passed in domain element IDs that are in the 
        /// current element manager.
        /// </summary>
        /// <param name="ids">Element IDs to get the position of.</param>
        /// <returns>A collection of element IDs.</returns>
        #endregion

        public IHmIDDelayedCollection SelectDomainElementIDPositions(HmIDCollection ids)
        {
            // This function will get a list of element IDs from the changelog
            // manager that match the ids that were passed in. 
            ChangeLogFilterSortLibrary library = new ChangeLogFilterSortLibrary();
            return library.SelectElementIDs(
                this.DataTable,
                "ID",
                ids);
        }

        #region DOCUMENTATION
        /// <summary>
        /// Returns a non-distinct collection of all element IDs in the manager.
        /// </summary>
        /// <returns>Returns a non-distinct collection of all element IDs in the manager.</returns>
        #endregion

        public HmIDCollection ElementIDs()
        {
            if(DataTable != null && DataTable.ExtendedProperties["ID"] != null)
            {
                HmIDCollection ids = (HmIDCollection)DataTable.ExtendedProperties["ID"];
                return ids;
            }
            return new HmIDCollection();
        }

        #region DOCUMENTATION
        /// <summary>
        /// Validates the field.
        /// </summary>
        /// <param name="filterContextCollection">Filter to validate.</param>
        /// <remarks>Null implementation and will never fail validation.</remarks>
        #endregion
        public void Validate(FilterContextCollection filterContextCollection)
        {
        }

        #region DOCUMENTATION
        /// <summary>
        /// Not implemented and does nothing.
        /// </summary>
        #endregion

        public void ReQuery()
        { }

        #region DOCUMENTATION
        /// <summary>
        /// This is not supported. Always returns null.
        /// </summary>
        /// <param name="aarrayArgs">null.</param>
        /// <returns>null.</returns>
        #endregion
        public object Add(object[] aarrayArgs)
        {
            return null;
        }

        #region DOCUMENTATION
        /// <summary>
        /// This is not a transactional table.
        /// </summary>
        /// <returns>0 always.</returns>
        #endregion

        public int Commit()
        {
            // The change log is not a transactional table
            DataTable.AcceptChanges();
            return 0;
        }

        #region DOCUMENTATION
        /// <summary>
        /// Not supported and returns -1 always.
        /// </summary>
        /// <returns>Always returns -1.</returns>
        #endregion

        public int Add()
        {
            return -1;
        }

        #region DOCUMENTATION
        /// <summary>
        /// The entire count of the change log.
        /// </summary>
        #endregion

        public int Count
        {
            get { return DataTable.Rows.Count; }
        }

        #region DOCUMENTATION
        /// <summary>
        /// Delete not supported and is a null implemenation.
        /// </summary>
        /// <param name="id">Element to be deleted.</param>
        #endregion

        // Not allowed to delete changelog records.
        public void Delete(int id)
        { }

        #region DOCUMENTATION
        /// <summary>
        /// All the supported <see cref="Syrofen.Support.Support.IField"/> of the element manager.
        /// </summary>
        #endregion

        public FieldCollection SupportedFields()
        {
            return this.Fields;
        }

        #region DOCUMENTATION
        /// <summary>
        /// Returns an <see cref="Syrofen.Support.Support.IField"/> based on the passed in <see cref="Syrofen.Support.Support.IField"/> name.
        /// </summary>
        /// <param name="name"><see cref="Syrofen.Support.Support.IField"/> name.</param>
        /// <returns>Returns an <see cref="Syrofen.Support.Support.IField"/> based on the passed in <see cref="Syrofen.Support.Support.IField"/> name.</returns>
        #endregion

        public IField Field(string name)
        {
            // An unknown name throws from the dictionary rather than returning null.
            return FieldMap[name];
        }

        #region DOCUMENTATION
        /// <summary>
        /// DataTable monitored by the Change Log Element Manager.
        /// </summary>
        #endregion

        public DataTable DataTable { get; private set; }

        #region DOCUMENTATION
        /// <summary>
        /// Returns the element type.
        /// </summary>
        /// <value>A constant value of <see cref="System.Data.DataRow"/>.</value>
        #endregion
        public Type ElementType
        {
            get { return typeof(DataRow); }
        }

        #region DOCUMENTATION
        /// <summary>
        /// Cached int[] of the IDs.
        /// </summary>
        #endregion
        public int[] OrderedIDs
        {
            // The array is built once and never refreshed. If the "ID" property is replaced later,
            // the cache becomes stale.
            get
            {
                if (m_orderedIDs == null)
                {
                    // If "ID" is not set yet, this caches an empty array, and every later lookup
                    // will miss.
                    m_orderedIDs = ElementIDs().ToArray();
                }

                return m_orderedIDs;
            }
        }
        private int[] m_orderedIDs = null;

        /// <summary>
        /// Builds one field per column, using the caption as the label when one is present. Runs
        /// only once because of the null check on Fields.
        /// </summary>
        private void InitializeFields()
        {
            if (Fields == null)
            {
                Fields = new FieldCollection();
                FieldMap = DictionaryLibrary.NewDictionary<string, IField>(DataTable.Columns.Count);

                for (int i = 0; i < DataTable.Columns.Count; i++)
                {
                    DataColumn dataColumn = DataTable.Columns[i];
                    IAttributeDefinition attributeDefinition = null;
                    ChangeLogDataTableAttributeModel attributeModel = null;

                    attributeDefinition = new DisconnectedAttributeDefinition(dataColumn.ColumnName, dataColumn.DataType, string.Empty, Unit.None, Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None());
                    attributeDefinition.Label = !string.IsNullOrEmpty(dataColumn.Caption) ? dataColumn.Caption : dataColumn.ColumnName;
                    attributeModel = new ChangeLogDataTableAttributeModel(attributeDefinition, this, dataColumn.ColumnName);

                    Fields.Add(attributeModel);
                    FieldMap.Add(attributeModel.Name, attributeModel);
                }
            }
        }

        #region DOCUMENTATION
        /// <summary>
        /// Contains all the <see cref="Syrofen.Support.Support.IField"/> for the element manager.
        /// </summary>
        #endregion
        private FieldCollection Fields { get; set; }

        #region DOCUMENTATION
        /// <summary>
        /// Contains all the names and their respective <see cref="Syrofen.Support.Support.IField"/> for the element manager.
        /// </summary>
        #endregion
        private IDictionary<string, IField> FieldMap { get; set; }
    }
}
