using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance
{
    /// <summary>
    /// Detached in-memory table of time steps. It has two columns, a selection flag and a time in
    /// seconds, and rows are addressed only by their position.
    /// </summary>
    public class SystemHeadCurveTimesCollectionFieldListManager : IDataTableManager, IDisconnectedElementManager, IListManager, ISelectableManager, Syrofen.Support.Support.IOrderedListManager, ICollectionFieldListManager
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemHeadCurveTimesCollectionFieldListManager"/> class.
        /// </summary>
        public SystemHeadCurveTimesCollectionFieldListManager()
        {
            InitializeDataTable();
        }
        #endregion
        #region IListInformationManager Members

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
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            // Rows are counted straight from the table. AcceptChanges is not needed first, so a
            // row shows in the grid as soon as it is added.
            get
            {
                // For the internal tables we want the data showing as soon as someone adds a row
                // so we don't call any Accept methods here - it seems it's unexpected behavior otherwise
                return DataTable.Rows.Count;
            }
        }

        #endregion

        #region IEditableListManager Members

        /// <summary>
        /// Adds the specified values.
        /// </summary>
        /// <param name="aarrayArgs">The aarray args.</param>
        /// <returns></returns>
        public object Add(params object[] aarrayArgs)
        {
            // Rows are loaded only when there is exactly one value per column. Any other length
            // adds nothing and returns null.
            if ((aarrayArgs.Length == DataTable.Columns.Count))
            {
                // Load mode turns off notifications and constraint checks while the row goes in.
                // The finally block makes sure they are turned back on even if loading fails.
                DataTable.BeginLoadData();
                try
                {
                    // There is no primary key, so LoadDataRow always appends a new row instead of
                    // updating an existing one.
                    DataTable.LoadDataRow(aarrayArgs, false);
                }
                finally
                {
                    DataTable.EndLoadData();
                }

                // The new row is the last one because LoadDataRow appends at the end.
                return DataTable.Rows[Count - 1];
            }
            return null;
        }

        /// <summary>
        /// Adds a new empty object.
        /// </summary>
        /// <returns>The index the object was added to.</returns>
        public int Add()
        {
            // Default row: not selected, time 0.0, in the same order as the columns.
            object[] temp = new object[] { true, 0.0 };
            this.Add(temp);
            return Count - 1;
        }

        /// <summary>
        /// Accept Changes on Datatables
        /// </summary>
        /// <returns></returns>
        public int Commit()
        {
            DataTable.AcceptChanges();
            return 0;
        }

        /// <summary>
        /// Removes the specified object.
        /// </summary>
        /// <param name="id">The object to remove.</param>
        public void Delete(int id)
        {
            // This Table should contain primary keys, and act as disconnected table, but I ran into problems with
            // Previous Data sets being loaded, so we can't use the primary keys - just delete the index.
            DataTable.Rows.RemoveAt(id);
        }

        /// <summary>
        /// Re-queries the database.
        /// </summary>
        public void ReQuery()
        {

        }

        #endregion

        #region IFieldCollection Members

        /// <summary>
        /// Gets the modeling fields associated with this collection.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public IField Field(string name)
        {
            return FieldMap[name];
        }

        /// <summary>
        /// Gets the supported modeling fields.
        /// </summary>
        /// <returns></returns>
        public FieldCollection SupportedFields()
        {
            return Fields;
        }

        /// <summary>
        /// Removes all elements in the manager.
        /// </summary>
        public void Clear()
        {
            // Always removes row 0, so the positions of the remaining rows shift down and the loop
            // ends when the table is empty.
            while (Count > 0)
            {
                Delete(0);
            }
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
            // Need to be in LoadData mode or inserts get removed
            try
            {
                // The table is put into load mode before the row is created, and the finally block
                // ends it even if InsertAt throws, for example when the position is out of range.
                DataTable.BeginLoadData();

                DataRow row = DataTable.NewRow();

                // Both columns are filled with defaults, so an inserted row matches a row created
                // by Add().
                row["SystemHeadCurveTimes_IsSelected"] = false;
                row["SystemHeadCurveTimes_Time"] = (double)0;
                DataTable.Rows.InsertAt(row, position);
            }
            finally
            {
                DataTable.EndLoadData();
            }
            // Returns the requested position as given, not checked against the table.
            return position;
        }

        #endregion

        #region ISelectableManager Members

        /// <summary>
        /// Selects the element I Ds.
        /// </summary>
        /// <param name="sortContextCollection">The sort context collection.</param>
        /// <param name="filterContextCollection">The filter context collection.</param>
        /// <returns></returns>
        public IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {
            FilterSortLibrary filterSortLibrary;
            filterSortLibrary = new FilterSortLibrary();
            // When no ids are given, every row position from 0 to Count-1 is used, so by default
            // nothing is filtered out.
            if (filterContextCollection.IdsToFilter == null)
            {
                HmIDCollection ids = new HmIDCollection(this.Count);
                for (int i = 0; i < this.Count; i++)
                {
                    ids.Add(i);
                }
                filterContextCollection.IdsToFilter = ids; // Filter by all identifiers by default
            }
            return filterSortLibrary.SelectElementIDsWithDataView(filterContextCollection, sortContextCollection);
        }

        /// <summary>
        /// Validates the specified filter context collection.
        /// </summary>
        /// <param name="filterContextCollection">The filter context collection.</param>
        public void Validate(FilterContextCollection filterContextCollection)
        {
        }

        /// <summary>
        /// Gets the element data reader.
        /// </summary>
        /// <param name="queryName">Name of the query.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="parametersMap">The parameters map.</param>
        /// <returns></returns>
        public IFieldCollectionDataReader GetDataReader(string queryName, FieldTypeCollection fields, System.Collections.IDictionary parametersMap)
        {
            return null;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Initializes the data table.
        /// </summary>
        private void InitializeDataTable()
        {
            // Runs only once: the table, the fields and the field map are built together the first
            // time.
            if (Fields == null)
            {
                this.DataTable = new DataTable("SystemHeadCurveTimes");
                // The invariant culture keeps the time values from being formatted or compared
                // differently on different machine locales.
                this.DataTable.Locale = CultureInfo.InvariantCulture;
               
                this.DataTable.Columns.Add(new DataColumn("SystemHeadCurveTimes_IsSelected", typeof(bool)));
                this.DataTable.Columns.Add(new DataColumn("SystemHeadCurveTimes_Time", typeof(double)));

                Fields = new FieldCollection();
                FieldMap = new Dictionary<string, IField>();
                IAttributeDefinition attributeDefinition;
                IField modelingField;

                attributeDefinition = new DisconnectedAttributeDefinition("SystemHeadCurveTimes_IsSelected", typeof(bool), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "SystemHeadCurveTimes_IsSelected", String.Empty, String.Empty, false);
                // Each field's name matches its column name. That lets Field(name) and CloneOf
                // look up the column by name.
                modelingField = new DataTableAttributeModel(attributeDefinition, this, "SystemHeadCurveTimes_IsSelected");
                Fields.Add(modelingField);
                FieldMap.Add(modelingField.Name, modelingField);

                // Time is stored in seconds and uses a unit-aware model, so it can be shown in the
                // user's chosen time unit. Its default is 0.0.
                attributeDefinition = new DisconnectedAttributeDefinition("SystemHeadCurveTimes_Time", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CustomOneSignificantDigit), Unit.Seconds, ChoiceValidaterFactory.Current.None(), "SystemHeadCurveTimes_Time", String.Empty, String.Empty, 0.0d);
                modelingField = new DataTableUnitizedAttributeModel(attributeDefinition, this, "SystemHeadCurveTimes_Time");
                Fields.Add(modelingField);
                FieldMap.Add(modelingField.Name, modelingField);
            }
        }

        /// <summary>
        /// Gets or sets the fields.
        /// </summary>
        /// <value>The fields.</value>
        private FieldCollection Fields
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the field map.
        /// </summary>
        /// <value>The field map.</value>
        private IDictionary<string, IField> FieldMap
        {
            get;
            set;
        }
        #endregion
    }
}
