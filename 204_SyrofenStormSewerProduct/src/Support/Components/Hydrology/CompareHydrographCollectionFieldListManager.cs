namespace Syrofen.StormSewerProduct.Support.Components.Hydrology
{
    using System;
    using System.Collections;

    using System.Collections.Generic;
    using System.Data;
    using Syrofen.Domain;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using StormSewer.Library;
    using UnitLibrary = Syrofen.Domain.ModelingObjects.UnitLibrary;
    
    
        /// <summary>
        /// Builds one shared table in which each added hydrograph contributes a time column and a
        /// flow column side by side. Rows are shared across hydrographs, so a shorter hydrograph
        /// leaves the trailing rows of its columns unset.
        /// </summary>
        public class CompareHydrographCollectionFieldListManager : ICompareHydrographCollectionFieldListManager
        {

            #region Fields (7) 

            private IDomainDataSet m_domainDataSet;
            private DataTable m_dataTable;
            private DataView m_dataView;
            private FieldCollection m_fields;
            private IDictionary m_fieldMap;

            /// map hydrograph ids to column indexes. Scenario will have a subset
            private IDictionary<int, int> m_idToIndexMap;

            /// map column indexes to hydrograph id.
            private IDictionary<int, int> m_indexToIDMap;

            #endregion Fields 

            #region Constructors (1) 

            /// <summary>
            /// Initializes a new instance of the <see cref="CompareHydrographCollectionFieldListManager"/> class.
            /// </summary>
            /// <param name="domainDataSet">The domain data set.</param>
            public CompareHydrographCollectionFieldListManager(IDomainDataSet domainDataSet)
            {
                this.m_domainDataSet = domainDataSet;
                // The table starts with no hydrograph columns; they are added only through
                // AddHydrograph.
                InitializeDataTable();
            }

            #endregion Constructors 

            #region Properties (6)

            /// <summary>
            /// Gets the domain data set.
            /// </summary>
            IDomainDataSet DomainDataSet { get { return this.m_domainDataSet; } }

            /// <summary>
            /// Gets the main data view.
            /// </summary>
            DataView MainDataView { get { return this.m_dataView; } }

            /// <summary>
            /// Gets the main data table.
            /// </summary>
            DataTable DataTable { get { return this.m_dataTable; } }

            /// <summary>
            /// Gets the fields.
            /// </summary>
            /// <value>The fields.</value>
            FieldCollection Fields { get { return this.m_fields; } }

            /// <summary>
            /// Gets the field map.
            /// </summary>
            IDictionary FieldMap
            {
                get
                {
                    if (m_fieldMap == null)
                        m_fieldMap = new Hashtable();

                    return m_fieldMap;
                }
            }

            /// <summary>
            /// Gets the hydrograph id to column index map.
            /// </summary>
            IDictionary<int, int> IDToIndexMap
            {
                get
                {
                    if (this.m_idToIndexMap == null)
                        this.m_idToIndexMap = new Dictionary<int, int>();

                    return this.m_idToIndexMap;
                }
            }

            /// <summary>
            /// Gets the column indexed to hydgrograph id map.
            /// </summary>
            IDictionary<int, int> IndexToIDMap
            {
                get
                {
                    if (this.m_indexToIDMap == null)
                        this.m_indexToIDMap = new Dictionary<int, int>();

                    return this.m_indexToIDMap;
                }
            }

            #endregion Properties 

            #region Methods (26) 

            // Public Methods (7) 

            /// <summary>
            /// Adds the hydrograph.
            /// </summary>
            /// <param name="id">The id.</param>
            public void AddHydrograph(int id)
            {
                // Times are read in hours here, so the compare time columns are stored in hours,
                // not in the minutes used by the single-hydrograph table.
                ISupportElementManager seMgrHydrographs = DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);
                IUnitizedField hydrographStartTime = seMgrHydrographs.SupportElementField("Hydrographs_StartTime") as IUnitizedField;
                hydrographStartTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                IUnitizedField hydrographIncrement = seMgrHydrographs.SupportElementField("Hydrographs_Increment") as IUnitizedField;
                hydrographIncrement.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                IUnitizedField hydrographEndTime = seMgrHydrographs.SupportElementField("Hydrographs_EndTime") as IUnitizedField;
                hydrographEndTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                IField hydrographCollectionField = seMgrHydrographs.SupportElementField("HydrographCollection");

                // Row count and flow values come from this per-hydrograph collection, so the time
                // column gets exactly one entry per flow value.
                ICollectionFieldListManager hcflm = (ICollectionFieldListManager)hydrographCollectionField.GetValue(id);

                // The "Time_" + id name must match the name built in RemoveHydrograph, or removal
                // will not find the column.
                TimeField timeField = new TimeField("Time_" + id.ToString());
                timeField.Start = hydrographStartTime.GetDoubleValue(id);
                timeField.Step = hydrographIncrement.GetDoubleValue(id);
                // Fills Start, Start+Step, ... for Count entries; for example Start 0, Step 0.25
                // and Count 4 give 0, 0.25, 0.5, 0.75 hours.
                timeField.SetValues(SetValuesOperation.ArrayLength, hcflm.Count);

                // From the hydrograph use the flow field
                IUnitizedField flowField = hcflm.Field("HydrographCollection_Flow") as IUnitizedField;

                // The private overload does nothing if this hydrograph's time column already
                // exists, so adding the same id twice is harmless.
                AddHydrograph(id, hcflm.Count, timeField, flowField);
            }

            /// <summary>
            /// Removes the hydrograph.
            /// </summary>
            /// <param name="id">The id.</param>
            public void RemoveHydrograph(int id)
            {
                // These names must stay in step with the names AddHydrograph creates: the time
                // field name and the flow field name with "_" and the id appended.
                string timeFieldName = "Time_" + id.ToString();
                string flowFieldName = "HydrographCollection_Flow_" + id.ToString();

                if (IDToIndexMap.ContainsKey(id))
                {
                    int index = IDToIndexMap[id];
                    // Flow column index; the flow column always follows its time column.
                    int fieldCompareIndex = index + 1;

                    IField mctTimeField = Field("Time_" + id.ToString());
                    IField mctFlowField = Field("HydrographCollection_Flow_" + id.ToString());

                    // we have a field and hence have a datatable and field manager
                    if (mctFlowField != null && mctTimeField != null)
                    {
                        // Columns are removed by name, so the shared rows remain even when the
                        // removed hydrograph was the longest one.
                        DataTable.Columns.Remove(mctTimeField.Name);
                        DataTable.Columns.Remove(mctFlowField.Name);

                        // cleanup
                        FieldMap.Remove(mctFlowField.Name);
                        FieldMap.Remove(mctTimeField.Name);

                        // cleanup before we remove these
                        Fields.Remove(mctTimeField);
                        Fields.Remove(mctFlowField);

                        int columnIndex = IDToIndexMap[id];
                        IndexToIDMap.Remove(IDToIndexMap[id]);

                        IDToIndexMap.Remove(id);
                    }
                    else
                    {
                        // The fields are not in the map, but the ids are still in the index maps.
                        // The name-based column removal below still throws if the columns are
                        // absent.
                        DataTable.Columns.Remove(timeFieldName);
                        DataTable.Columns.Remove(flowFieldName);
                        FieldMap.Remove(timeFieldName);
                        FieldMap.Remove(flowFieldName);
                    }
                }

                // Removes by name as a fallback, covering entries whose map lookup failed above.
                // Only the first match is removed.
                for (int i = 0; i < Fields.Count; i++)
                {
                    if (Fields[i] != null && Fields[i].Name == timeFieldName)
                    {
                        Fields.RemoveAt(i);
                        break;
                    }
                }
                for (int i = 0; i < Fields.Count; i++)
                {
                    if (Fields[i] != null && Fields[i].Name == flowFieldName)
                    {
                        Fields.RemoveAt(i);
                        break;
                    }
                }

                // Walks the remaining fields in time/flow pairs after the removal. The field list
                // is assumed to hold an even number of entries.
                FieldCollection fieldInfos = this.SupportedFields();
                for (int j = 0; j < fieldInfos.Count; j += 2)
                {
                    ICompareHydrographCollectionField originalTimeField = (ICompareHydrographCollectionField)fieldInfos[j];
                    ICompareHydrographCollectionField originalFlowField = (ICompareHydrographCollectionField)fieldInfos[j + 1];
                    // The lookup is by the removed id, so both columns are normally null after the
                    // removal above and the rebinding below is skipped.
                    DataColumn timeColumn = DataTable.Columns["Time_" + id.ToString()];
                    DataColumn flowColumn = DataTable.Columns["HydrographCollection_Flow_" + id.ToString()];
                    if (timeColumn != null || flowColumn != null)
                    {
                        // The paired columns are expected at table positions j+1 and j+2; position
                        // 0 is taken by the key column that row lookups rely on.
                        if (timeColumn.ColumnName != DataTable.Columns[j + 1].ColumnName || flowColumn.ColumnName != DataTable.Columns[j + 2].ColumnName)
                            throw new IndexOutOfRangeException();

                        originalTimeField.UpdateDataColumn(timeColumn);
                        originalFlowField.UpdateDataColumn(flowColumn);
                    }
                }
            }

            /// <summary>
            /// Labels the specified id.
            /// </summary>
            /// <param name="id">The id.</param>
            /// <returns>System.String.</returns>
            public string SeriesLabel(int id)
            {
                // Any failure while building the label yields an empty label rather than an
                // exception, so a missing element cannot break the grid setup.
                try
                {
                    // Ids of zero or below, and ids not in the data set, get an empty label.
                    if (id > 0 && DomainDataSet.Exists(id))
                    {
                        IField modelingField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.HydrographManager);
                        IField mainField = DomainDataSet.FieldManager.SupportElementField("Hydrographs_Tag", (int)SupportElementType.HydrographManager);
                        return TextManager.Current["HydrographLabelTag", new string[] { (string)modelingField.GetValue(id), (string)mainField.GetValue(id) }];
                    }
                }
                catch
                {
                    return string.Empty;
                }
                return string.Empty;
            }

            // Public Methods (7) 

            /// <summary>
            /// Adds a new row at the end of the collection.
            /// </summary>
            /// <returns>The new record.</returns>	
            public int Add()
            {
                // EndEdit commits the new row immediately so it counts in MainDataView.Count. The
                // return value below relies on that count.
                DataRowView drView = MainDataView.AddNew();

                drView.EndEdit();


                return Count - 1;
            }

            /// <summary>
            /// Supporteds the fields.
            /// </summary>
            /// <returns>Syrofen.Support.Support.FieldCollection.</returns>
            public FieldCollection SupportedFields()
            {
                return Fields;
            }

            /// <summary>
            /// Gets the field with the specified name.
            /// </summary>
            /// <param name="name">The name.</param>
            /// <returns>Syrofen.Support.Support.IField.</returns>
            public IField Field(string name)
            {
                return (IField)FieldMap[name];
            }




            /// <summary>
            /// Clears this instance.
            /// </summary>
            public void Clear()
            {
                // Always deletes the first row, since the indexes shift after each delete.
                while (Count > 0)
                {
                    Delete(0);
                }
            }

            /// <summary>
            /// Inserts a new row. 
            /// </summary>
            /// <param name="index">Actually, this parameter does not do anything. It is just here because the IListManger interface requires it.</param>
            /// <returns>The new record.</returns>
            public int Insert(int index)
            {
                // Adds no row; it only echoes the index back.
                return index;
            }

            /// <summary>
            /// Deletes the row located at the specified index.
            /// </summary>
            /// <param name="index">The index.</param>
            public void Delete(int index)
            {
                // AcceptChanges removes the deleted row for good, so Count drops at once and the
                // view indexes stay dense.
                MainDataView.Delete(index);
                DataTable.AcceptChanges();
            }

            // Properties (1) 

            /// <summary>
            /// Gets the count.
            /// </summary>
            /// <value>The count.</value>
            public int Count
            {
                get { return MainDataView.Count; }
            }

            // Private Methods (8) 

            /// <summary>
            /// Gets the flow.
            /// </summary>
            /// <param name="flowField">The flow field.</param>
            /// <param name="count">The count.</param>
            /// <param name="index">The index.</param>
            /// <returns>System.Double.</returns>
            private double GetFlow(IUnitizedField flowField, int count, int index)
            {
                // Indexes past the end yield NaN, which marks an empty cell instead of an
                // exception.
                if (index >= count)
                {
                    return double.NaN;
                }

                return flowField.GetDoubleValue(index);
            }

            /// <summary>
            /// Initializes the data table.
            /// </summary>
            private void InitializeDataTable()
            {
                // The table starts without hydrograph columns; the first column read by the fields
                // is expected to act as the row key.
                m_dataTable = DataTableLibrary.NewEmptyDataTable("HydrographCollection");
                m_dataView = new DataView(DataTable);
                m_fields = new FieldCollection();
            }

            /// <summary>
            /// Adds the hydrograph.
            /// </summary>
            /// <param name="id">The id.</param>
            /// <param name="hydrographRowCount">The hydrograph row count.</param>
            /// <param name="timeField">The time field.</param>
            /// <param name="flowField">The flow field.</param>
            private void AddHydrograph(int id, int hydrographRowCount, IUnitizedField timeField, IUnitizedField flowField)
            {
                // The existing time column is used as the sign that this hydrograph is already
                // loaded.
                if (DataTable.Columns[timeField.Name] != null)
                    return;

                DataColumn hydrographCollectionTimeDataColumn = DataTable.Columns.Add(timeField.Name, typeof(double));
                ITimeSeriesCollectionField iTimeSeriesCollectionField = new CompareHydrographUnitizedCollectionField(hydrographCollectionTimeDataColumn, MainDataView, UnitConversionManager.UnitIndex.Hours, StandardNumericFormatters.HydrographTime.ToString().ToLowerInvariant(), this, id);
                Fields.Add(iTimeSeriesCollectionField);
                FieldMap[iTimeSeriesCollectionField.Name] = iTimeSeriesCollectionField;
                if (IDToIndexMap.ContainsKey(id))
                    IDToIndexMap.Remove(id);
                // The stored index is taken after the column is added, so it reflects the column's
                // actual position, including any columns removed before.
                IDToIndexMap.Add(id, DataTable.Columns.IndexOf(hydrographCollectionTimeDataColumn));
                // For reverse lookup
                if (IndexToIDMap.ContainsKey(IDToIndexMap[id]))
                    IndexToIDMap.Remove(IDToIndexMap[id]);
                IndexToIDMap.Add(IDToIndexMap[id], id);
                iTimeSeriesCollectionField.Label = TextManager.Current["HYG_CompareLabel", new string[] { TextManager.Current["Time"], SeriesLabel(id) }];

                // The flow column name has "_" and the id appended so that several hydrographs'
                // flow columns can live in one table.
                hydrographCollectionTimeDataColumn = DataTable.Columns.Add(flowField.Name + "_" + id.ToString(), typeof(double));
                iTimeSeriesCollectionField = new CompareHydrographUnitizedCollectionField(hydrographCollectionTimeDataColumn, MainDataView, UnitConversionManager.UnitIndex.CubicFeetPerSecond, StandardNumericFormatters.Flow.ToString().ToLowerInvariant(), this, id);
                Fields.Add(iTimeSeriesCollectionField);
                FieldMap[iTimeSeriesCollectionField.Name] = iTimeSeriesCollectionField;

                iTimeSeriesCollectionField.Label = TextManager.Current["HYG_CompareLabel", new string[] { flowField.Label, SeriesLabel(id) }];


                IEditField compareTimeField = FieldMap[timeField.Name] as IEditField;
                IEditField compareFlowField = FieldMap[flowField.Name + "_" + id.ToString()] as IEditField;

                DataTable.BeginLoadData();
                try
                {
                    // Rows are created only when this hydrograph is longer than every earlier one;
                    // otherwise its values go into the existing rows.
                    for (int i = 0; i < hydrographRowCount; i++)
                    {
                        int index = i;

                        // Example: with 10 rows present and 12 flow values, the loop fills rows 0
                        // to 9 and then adds rows 10 and 11.
                        if (i + 1 > Count)
                        {
                            index = Add();
                        }

                        // Values are read from the source fields at the same row index; the time
                        // column is stored in hours.
                        compareTimeField.SetValue(index, timeField.GetDoubleValue(index));
                        compareFlowField.SetValue(index, flowField.GetDoubleValue(index));
                    }
                }
                finally
                {
                    DataTable.EndLoadData();
                }
            }
            #endregion Methods 
        }



    /// <summary>
    /// A column view over the shared compare table. It converts between storage and working units
    /// and belongs to one hydrograph id.
    /// </summary>
    public class CompareHydrographUnitizedCollectionField : ICompareHydrographCollectionField
    {
        #region Fields (7) 

        private DataColumn m_dataColumn;
        private DataView m_dataView;
        private ICompareHydrographCollectionFieldListManager m_cflm;

        private string m_stringNotes;
        private string m_stringLabel;
        private UnitConversionManager.UnitIndex m_storageUnitIndex;
        private UnitConversionManager.UnitIndex m_workingUnitIndex;

        private int m_intIndex;

        /// <summary>
        /// Holds the name of the numeric formatter.
        /// </summary>
        private string m_stringNumericFormatterName;

        private int m_intHydrographID;

        #endregion Fields 

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="CompareHydrographUnitizedCollectionField"/> class.
        /// </summary>
        /// <param name="dataColumn">The data column.</param>
        /// <param name="mainDataView">The main data view.</param>
        /// <param name="storageUnitIndex">Index of the storage unit.</param>
        /// <param name="numericFormatterName">Name of the numeric formatter.</param>
        /// <param name="cflm">The CFLM.</param>
        /// <param name="hydrographID">The hydrograph ID.</param>
        public CompareHydrographUnitizedCollectionField(DataColumn dataColumn, DataView mainDataView, UnitConversionManager.UnitIndex storageUnitIndex, string numericFormatterName, ICompareHydrographCollectionFieldListManager cflm, int hydrographID)
        {
            m_dataColumn = dataColumn;
            m_dataView = mainDataView;
            m_storageUnitIndex = storageUnitIndex;
            // The working unit starts equal to the storage unit, so no conversion happens until a
            // caller changes it.
            m_workingUnitIndex = m_storageUnitIndex;
            m_cflm = cflm;

            m_stringNumericFormatterName = numericFormatterName;
            m_intHydrographID = hydrographID;
        }

        #endregion Constructors 

        #region Properties (9)

        /// <summary>
        /// Gets or sets the id. The id is an index reference.
        /// </summary>
        /// <value>The id.</value>
        public int Id
        {
            get { return m_intIndex; }
            set { m_intIndex = value; }
        }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        /// <value>The notes.</value>
        public string Notes
        {
            get { return m_stringNotes; }
            set { m_stringNotes = value; }
        }

        /// <summary>
        /// Gets the name of the field using visual friendly language.
        /// </summary>
        /// <value>The name of the field.</value>
        public string Name
        {
            get { return DataColumn.ColumnName; }
        }

        /// <summary>
        /// Gets the type of the field (numeric, string...).
        /// </summary>
        /// <value>The type of the field data.</value>
        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value; }
        }

        /// <summary>
        /// Gets or sets the category.  The category is used by GUI applications to allow a 
        /// customizable way to organize the spreadsheet. This is not used internally.
        /// </summary>
        /// <value>The category.</value>
        public string Category
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>The default value.</value>
        public object DefaultValue
        {
            // NaN marks cells with no value, such as rows beyond a shorter hydrograph's length,
            // and keeps them apart from a real zero flow.
            get { return double.NaN; }
        }

        /// <summary>
        /// Gets or sets the index of the working unit.
        /// </summary>
        /// <value>The index of the working unit.</value>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_workingUnitIndex; }
            set { m_workingUnitIndex = value; }
        }

        /// <summary>
        /// Gets or sets the index of the storage unit.
        /// </summary>
        /// <value>The index of the storage unit.</value>
        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return m_storageUnitIndex; }
            set { m_storageUnitIndex = value; }
        }

        /// <summary>
        /// Gets or sets the name of the numeric formatter.
        /// </summary>
        /// <value>The name of the numeric formatter.</value>
        public string NumericFormatterName
        {
            get { return m_stringNumericFormatterName; }
            set { m_stringNumericFormatterName = value; }
        }

        public int HydrographID
        {
            get { return m_intHydrographID; }
        }

        /// <summary>
        /// Gets the main data view.
        /// </summary>
        DataView MainDataView { get { return this.m_dataView; } }

        /// <summary>
        /// Gets the main data column.
        /// </summary>
        private DataColumn DataColumn { get { return this.m_dataColumn; } }

        /// <summary>
        /// Gets the hydrograph collection field list manager.
        /// </summary>
        private ICompareHydrographCollectionFieldListManager HydrographCollectionFieldListManager { get { return this.m_cflm; } }

        #endregion Properties 

        #region Methods (9) 

        // Public Methods (8) 

        /// <summary>
        /// Gets the specified value.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>System.Object.</returns>
        public object GetValue(int id)
        {
            return UnitLibrary.GetValueInWorkingUnit(GetValueImpl(id), this);
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <returns>IDictionary.</returns>
        public IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary result = new Hashtable(ids.Count);
            for (int i = 0; i < ids.Count; i++)
            {
                int index = ids[i];
                result[index] = GetValue(index);
            }

            return result;
        }

        /// <summary>
        /// Gets all values.
        /// </summary>
        /// <returns>IDictionary.</returns>
        public IDictionary GetValues()
        {
            IDictionary result = new Hashtable(HydrographCollectionFieldListManager.Count);
            for (int i = 0; i < HydrographCollectionFieldListManager.Count; i++)
            {
                result[i] = GetValue(i);
            }

            return result;
        }

        /// <summary>
        /// Sets a range of records using a specified operation.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="value">The value.</param>
        public void SetValues(SetValuesOperation operation, object value)
        {
            // Range operations are refused; values can only be written one cell at a time through
            // SetValue.
            throw new ApplicationException("SetValues not supported.");
        }

        /// <summary>
        /// Sets a single record.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        public void SetValue(int id, object value)
        {
            try
            {
                // The view position is turned into a table row through the key value in column 0,
                // so the writes follow the view order.
                int index = (int)(MainDataView[id][0]);
                DataRow row = DataColumn.Table.Rows.Find(index);

                if (value == null)
                    value = DBNull.Value;

                // Null becomes DBNull before the conversion; failures are only traced, so a bad
                // value leaves the cell unchanged.
                double convertedValue = (double)(UnitLibrary.GetValueInStorageUnit(value, this));
                row[DataColumn] = convertedValue;
                          
            }
            catch (Exception e)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Error, this, "SetValue", e);
            }

        }

        /// <summary>
        /// Gets the specified value as a double.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The value as a double.</returns>
        public double GetDoubleValue(int id)
        {
            return (double)GetValue(id);
        }

        /// <summary>
        /// Updates the data column.
        /// </summary>
        /// <param name="column">The column.</param>
        public void UpdateDataColumn(DataColumn column)
        {
            // Lets the manager repoint this field at another column object without recreating the
            // field.
            m_dataColumn = column;
        }

        // Private Methods (1) 

        /// <summary>
        /// Gets the value impl.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>System.Object.</returns>
        private object GetValueImpl(int id)
        {
            // Positions beyond the view, such as rows past a shorter hydrograph, return the
            // default instead of throwing.
            if (MainDataView.Count == 0 || id >= MainDataView.Count)
                return DefaultValue;

            int recordIndex = (int)(MainDataView[id][0]);
            DataRow dataRecord = DataColumn.Table.Rows.Find(recordIndex);

            object theValue = dataRecord[DataColumn];


            // we want to return defaults as double.Nan (sorting issues).
            if (theValue == DBNull.Value)
                theValue = DefaultValue;
            return theValue;
        }

        #endregion Methods 
    }
}
