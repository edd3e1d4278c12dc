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
    /// Shows a single hydrograph with one time and five flow values per row, so each row covers
    /// five consecutive time steps.
    /// </summary>
    public class HydrographCollectionFieldListManager : ITimeSeriesCollectionFieldListManager
    {

        #region Fields (4) 

        private IDomainDataSet m_domainDataSet;
        private DataTable m_dataTable;
        private DataView m_dataView;
        private FieldCollection m_fields;
        private IDictionary m_fieldMap;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="HydrographCollectionFieldListManager"/> class.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        public HydrographCollectionFieldListManager(IDomainDataSet domainDataSet)
        {
            m_domainDataSet = domainDataSet;
            InitializeDataTable();
            // The default fields store time in minutes and flow in cfs; the array-based Load
            // replaces them.
            InitializeDefaultFields();
        }

        #endregion Constructors 

        #region Properties (6) 

        /// <summary>
        /// Gets the domain data set.
        /// </summary>
        IDomainDataSet DomainDataSet { get { return m_domainDataSet; } }

        /// <summary>
        /// Gets the main data view.
        /// </summary>
        DataView MainDataView { get { return m_dataView; } }

        /// <summary>
        /// Gets the main data table.
        /// </summary>
        DataTable DataTable { get { return m_dataTable; } }

        /// <summary>
        /// Gets the fields.
        /// </summary>
        /// <value>The fields.</value>
        FieldCollection Fields { get { return m_fields; } }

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

        #endregion Properties 

        #region Methods (33)

        // Public Methods (9) 

        /// <summary>
        /// Loads the specified hydrograph ID.
        /// </summary>
        /// <param name="hydrographID">The hydrograph ID.</param>
        public void Load(int hydrographID)
        {
            ISupportElementManager seMgrHydrographs = DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);
            IField hydrographCollectionField = seMgrHydrographs.SupportElementField("HydrographCollection");
            IUnitizedField hydrographStartTime = seMgrHydrographs.SupportElementField("Hydrographs_StartTime") as IUnitizedField;
            IUnitizedField hydrographIncrement = seMgrHydrographs.SupportElementField("Hydrographs_Increment") as IUnitizedField;
            IUnitizedField hydrographEndTime = seMgrHydrographs.SupportElementField("Hydrographs_EndTime") as IUnitizedField;
            // Minutes here match the minute storage unit of the default time field.
            hydrographStartTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            hydrographIncrement.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            hydrographEndTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

            IField hydrographCollectionCount = seMgrHydrographs.SupportElementField("HydrographCollectionCount");

            // The row count comes from the count field rather than from the collection itself, and
            // it also sets the length of the time series.
            int rowCount = (int)hydrographCollectionCount.GetValue(hydrographID);
            double startTime = hydrographStartTime.GetDoubleValue(hydrographID);
            double increment = hydrographIncrement.GetDoubleValue(hydrographID);
            double endTime = hydrographEndTime.GetDoubleValue(hydrographID);

            TimeField timeField = new TimeField();
            timeField.Start = startTime;
            timeField.Step = increment;
            timeField.SetValues(SetValuesOperation.ArrayLength, rowCount);

            // From the hydrograph use the flow field

            ICollectionFieldListManager hcflm = (ICollectionFieldListManager)hydrographCollectionField.GetValue(hydrographID);
            IUnitizedField flowField = hcflm.Field("HydrographCollection_Flow") as IUnitizedField;
            // Force units from CFS
            flowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;


            DataTable.BeginLoadData();
            try
            {
                // Each row takes five flows and the time of the first one. For example, rowCount
                // 12 gives rows starting at steps 0, 5 and 10, and the last row holds flows 10 and
                // 11 followed by three NaN values.
                for (int i = 0; i < rowCount; i += 5)
                {
                    double time = timeField.GetDoubleValue(i);
                    int index = 0;

                    double flow1 = GetFlow(flowField, rowCount, i + index); index = 1;
                    double flow2 = GetFlow(flowField, rowCount, i + index); index = 2;
                    double flow3 = GetFlow(flowField, rowCount, i + index); index = 3;
                    double flow4 = GetFlow(flowField, rowCount, i + index); index = 4;

                    double flow5 = GetFlow(flowField, rowCount, i + index);

                    AddRow(time, flow1, flow2, flow3, flow4, flow5);
                }
            }
            finally
            {
                // AcceptChanges also runs after a failure, so any rows already added are kept.
                DataTable.AcceptChanges();
                DataTable.EndLoadData();
            }
        }
        
        /// <summary>
        /// Adds the row.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="flow1">The flow1.</param>
        /// <param name="flow2">The flow2.</param>
        /// <param name="flow3">The flow3.</param>
        /// <param name="flow4">The flow4.</param>
        /// <param name="flow5">The flow5.</param>
        public void AddRow(double time, double flow1, double flow2, double flow3, double flow4, double flow5)
        {
            DataRowView drView = MainDataView.AddNew();
            drView.EndEdit();
            // The value order must match the field order: the time field first, then Flow1 to
            // Flow5.
            double[] values = new double[] { time, flow1, flow2, flow3, flow4, flow5 };
            for (int i = 0; i < Fields.Count; i++)
            {
                IEditField field = (IEditField)Fields[i];
                // Count - 1 is the row just committed by EndEdit.
                field.SetValue(Count - 1, values[i]);
            }
        }

        /// <summary>
        /// Adds a new row at the end of the collection.
        /// </summary>
        /// <returns>The new record.</returns>		
        public int Add()
        {
            // Adds no row and returns -1; rows are added only through AddRow.
            return -1;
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
            return index;
        }

        /// <summary>
        /// Deletes the row located at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        public void Delete(int index)
        {
            MainDataView.Delete(index);
            DataTable.AcceptChanges();
        }

        /// <summary>
        /// Loads the specified times.
        /// </summary>
        /// <param name="times">The times.</param>
        /// <param name="values">The values.</param>
        /// <param name="fieldNamePrefix">The field name prefix.</param>
        /// <param name="storageUnitIndex">Index of the storage unit.</param>
        /// <param name="numericFormatterName">Name of the numeric formatter.</param>
        public void Load(double[] times, double[] values, string fieldNamePrefix, UnitConversionManager.UnitIndex storageUnitIndex, string numericFormatterName)
        {
            // need one value per rainfall curve time

            if (times.Length != values.Length)
                return;

            if (times.Length == 0 && values.Length == 0)
                return;

            // Replaces the table, view and field collection, so fields that still point at the old
            // table no longer affect this one.
            InitializeDataTable();
            Fields.Clear();
            FieldMap.Clear();

            DataColumn hydrographCollectionTimeDataColumn = DataTable.Columns["RainfallCurveTime"];
            // Time is stored in hours here, unlike the minute-based default field.
            ITimeSeriesCollectionField iTimeSeriesCollectionField = new HydrographUnitizedCollectionField(hydrographCollectionTimeDataColumn, MainDataView, UnitConversionManager.UnitIndex.Hours, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydrographTime), this);
            Fields.Add(iTimeSeriesCollectionField);
            FieldMap["RainfallCurveTime"] = iTimeSeriesCollectionField;
            iTimeSeriesCollectionField.Label = TextManager.Current["rainfallcurvetime"];

            // need 5 flow fields
            for (int i = 0; i < 5; i++)
            {
                // The field names are the prefix followed by 1 to 5. The label key is the bare
                // prefix, so all five columns share one label.
                AddFlowField(fieldNamePrefix + (i + 1).ToString(), fieldNamePrefix, storageUnitIndex, numericFormatterName);
            }

            DataTable.BeginLoadData();
            try
            {
                for (int i = 0; i < times.Length; i += 5)
                {
                    double time = times[i];
                    int value = 0;

                    // values has the same length as times, so index i always exists; only the four
                    // following flows can run past the end and stay NaN.
                    double flow1 = values[i + value]; value = 1;
                    double flow2 = double.NaN;
                    if ((i + value) < values.Length)
                        flow2 = values[i + value]; value = 2;

                    double flow3 = double.NaN;
                    if ((i + value) < values.Length)
                        flow3 = values[i + value]; value = 3;

                    double flow4 = double.NaN;
                    if ((i + value) < values.Length)
                        flow4 = values[i + value]; value = 4;

                    double flow5 = double.NaN;
                    if ((i + value) < values.Length)
                        flow5 = values[i + value];


                    AddRow(time, flow1, flow2, flow3, flow4, flow5);
                }
            }
            finally
            {
                DataTable.EndLoadData();
            }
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

        // Private Methods (2) 

        /// <summary>
        /// Gets the flow.
        /// </summary>
        /// <param name="flowField">The flow field.</param>
        /// <param name="count">The count.</param>
        /// <param name="index">The index.</param>
        /// <returns>System.Double.</returns>
        private double GetFlow(IUnitizedField flowField, int count, int index)
        {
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
            // The "RainfallCurveTime" column comes from the table library, and the time field
            // binds to it.
            m_dataTable = DataTableLibrary.NewDataTable("HydrographCollection", "RainfallCurveTime");
            m_dataView = new DataView(DataTable);
            m_fields = new FieldCollection();
        }

        /// <summary>
        /// Initializes the default fields.
        /// </summary>
        private void InitializeDefaultFields()
        {
            DataColumn hydrographCollectionTimeDataColumn = DataTable.Columns["RainfallCurveTime"];
            ITimeSeriesCollectionField iTimeSeriesCollectionField = new HydrographUnitizedCollectionField(hydrographCollectionTimeDataColumn, MainDataView, UnitConversionManager.UnitIndex.Minutes, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydrographTime), this);
            Fields.Add(iTimeSeriesCollectionField);
            FieldMap["RainfallCurveTime"] = iTimeSeriesCollectionField;
            iTimeSeriesCollectionField.Label = TextManager.Current["rainfallcurvetime"];

            AddFlowField("HydrographCollection_Flow1", "HydrographCollection_Flow", UnitConversionManager.UnitIndex.CubicFeetPerSecond, StandardNumericFormatters.Flow.ToString().ToLowerInvariant());
            AddFlowField("HydrographCollection_Flow2", "HydrographCollection_Flow", UnitConversionManager.UnitIndex.CubicFeetPerSecond, StandardNumericFormatters.Flow.ToString().ToLowerInvariant());
            AddFlowField("HydrographCollection_Flow3", "HydrographCollection_Flow", UnitConversionManager.UnitIndex.CubicFeetPerSecond, StandardNumericFormatters.Flow.ToString().ToLowerInvariant());
            AddFlowField("HydrographCollection_Flow4", "HydrographCollection_Flow", UnitConversionManager.UnitIndex.CubicFeetPerSecond, StandardNumericFormatters.Flow.ToString().ToLowerInvariant());
            AddFlowField("HydrographCollection_Flow5", "HydrographCollection_Flow", UnitConversionManager.UnitIndex.CubicFeetPerSecond, StandardNumericFormatters.Flow.ToString().ToLowerInvariant());
        }

        /// <summary>
        /// Adds the flow field.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="labelKey">The label key.</param>
        /// <param name="storageUnitIndex">Index of the storage unit.</param>
        /// <param name="numericFormatterName">Name of the numeric formatter.</param>
        private void AddFlowField(string fieldName, string labelKey, UnitConversionManager.UnitIndex storageUnitIndex, string numericFormatterName)
        {
            DataColumn hydrographCollectionFlowDataColumn = DataTable.Columns.Add(fieldName, typeof(double));
            ITimeSeriesCollectionField iTimeSeriesCollectionField = new HydrographUnitizedCollectionField(hydrographCollectionFlowDataColumn, MainDataView, storageUnitIndex, numericFormatterName, this);
            Fields.Add(iTimeSeriesCollectionField);
            FieldMap[fieldName] = iTimeSeriesCollectionField;
            iTimeSeriesCollectionField.Label = TextManager.Current[labelKey];
        }

        #endregion Methods 
    }


    public class HydrographUnitizedCollectionField : ITimeSeriesCollectionField
    {
        #region Fields (7) 

        private DataColumn m_dataColumn;
        private DataView m_dataView;
        private ITimeSeriesCollectionFieldListManager m_cflm;

        private string m_stringNotes;
        private string m_stringLabel;
        private UnitConversionManager.UnitIndex m_storageUnitIndex;
        private UnitConversionManager.UnitIndex m_workingUnitIndex;

        private int m_intIndex;

        /// <summary>
        /// Holds the name of the numeric formatter.
        /// </summary>
        private string m_stringNumericFormatterName;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="HydrographUnitizedCollectionField"/> class.
        /// </summary>
        /// <param name="dataColumn">The data column.</param>
        /// <param name="mainDataView">The main data view.</param>
        /// <param name="storageUnitIndex">Index of the storage unit.</param>
        /// <param name="numericFormatterName">Name of the numeric formatter.</param>
        /// <param name="cflm">The CFLM.</param>
        public HydrographUnitizedCollectionField(DataColumn dataColumn, DataView mainDataView, UnitConversionManager.UnitIndex storageUnitIndex, string numericFormatterName, ITimeSeriesCollectionFieldListManager cflm)
        {
            m_dataColumn = dataColumn;
            m_dataView = mainDataView;
            m_storageUnitIndex = storageUnitIndex;
            m_workingUnitIndex = m_storageUnitIndex;
            m_cflm = cflm;

            m_stringNumericFormatterName = numericFormatterName;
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
            // Empty cells read as zero in this table, whereas the compare fields return NaN.
            get { return (double)0; }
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

        /// <summary>
        /// Gets the main data view.
        /// </summary>
        DataView MainDataView { get { return m_dataView; } }

        /// <summary>
        /// Gets the main data column.
        /// </summary>
        private DataColumn DataColumn { get { return m_dataColumn; } }

        /// <summary>
        /// Gets the hydrograph collection field list manager.
        /// </summary>
        private ITimeSeriesCollectionFieldListManager HydrographCollectionFieldListManager { get { return m_cflm; } }

        #endregion Properties

        #region Methods (6) 

        // Public Methods (5) 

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
                // The view position is turned into a table row through the key value in column 0;
                // errors are traced and the write is skipped.
                int index = (int)(MainDataView[id][0]);
                DataRow row = DataColumn.Table.Rows.Find(index);

                if (value == null)
                    value = DBNull.Value;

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

        // Private Methods (1) 

        /// <summary>
        /// Gets the value impl.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>System.Object.</returns>
        private object GetValueImpl(int id)
        {
            // Reads beyond the view return the zero default instead of throwing.
            if (MainDataView.Count == 0 || id >= MainDataView.Count)
                return DefaultValue;

            int recordIndex = (int)(MainDataView[id][0]);
            DataRow dataRecord = DataColumn.Table.Rows.Find(recordIndex);

            object theValue = dataRecord[DataColumn];


            if (theValue == DBNull.Value)
                theValue = DefaultValue;
            return theValue;
        }

        #endregion Methods 
    }
}
