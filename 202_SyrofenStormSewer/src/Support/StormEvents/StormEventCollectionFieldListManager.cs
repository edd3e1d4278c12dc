/*
 * Builds a table view of a storm event curve with a time column and five depth columns, so each
 * row shows one time and the next five curve values side by side. Load reads the values from
 * another collection field list manager, creates the columns and fields, and fills rows through
 * AddRow. Each field is backed by a DataTable column and edited through one shared DataView, and
 * FieldMap lets Field find the fields by name. The fields are created by Load, not by the
 * constructor: before Load runs, SupportedFields returns an empty collection and Field returns
 * null.
 */
using System.Data;
using System.Collections.Generic;
using System.Collections;


using Syrofen.Domain;
using Syrofen.Drawing;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;


namespace Syrofen.StormSewer.Support.StormEvents
{
    public class StormEventCollectionFieldListManager : IStormEventCollectionFieldListManager
    {
        #region fields

        IDomainDataSet m_domainDataSet;
        DataTable m_dataTable;
        DataView m_dataView;
        FieldCollection m_fields;
        /// <summary>
        /// Name-to-field lookup used by Field, created lazily by the FieldMap property.
        /// </summary>
        IDictionary m_fieldMap;

        #endregion

        #region Constructor(s)

        public StormEventCollectionFieldListManager(IDomainDataSet domainDataSet)
        {
            m_domainDataSet = domainDataSet;
            InitializeDataTable();
        }
        #endregion

        #region IStormEventCollectionFieldListManager Members

        /// <summary>
        /// Turns a flat series of count values into rows of five. For example, count 12 gives rows
        /// starting at values 0, 5 and 10. The last of those rows holds values 10 and 11, and NaN
        /// in its three other depth columns.
        /// </summary>
        public void Load(ICollectionFieldListManager cflm,
                            string fieldName,
                            UnitConversionManager.UnitIndex workingUnitIndex,
                            double startTime,
                            double increment,
                            double endTime)
        {
            int count = cflm.Count;
            // The time comes from a TimeField seeded with startTime and increment, sized to count
            // values and read at index i, the first value of each row.
            TimeField timeField = new TimeField();
            timeField.Start = startTime;
            timeField.Step = increment;
            timeField.SetValues(SetValuesOperation.ArrayLength, count);
            // The source field must implement both IUnitizedField and IDomainField. Its working
            // unit is set to workingUnitIndex before any value is read.
            IUnitizedField flowField = cflm.Field(fieldName) as IUnitizedField;
            flowField.WorkingUnitIndex = workingUnitIndex;
            // The depth columns reuse the source field's numeric formatter and take
            // workingUnitIndex as their storage unit.
            InitializeDefaultFields(((IDomainField)flowField).FieldType.NumericFormatterName, workingUnitIndex);
            // BeginLoadData suspends notifications, index maintenance and constraints while rows
            // are added. The finally block ends it and accepts the changes even if a read throws.
            DataTable.BeginLoadData();

            try
            {
                for (int i = 0; i < count; i += 5)
                {
                    double time = timeField.GetDoubleValue(i);
                    int index = 0;
                    double flow1 = GetFlow(flowField, count, i + index);
                    index = 1;
                    double flow2 = GetFlow(flowField, count, i + index);
                    index = 2;
                    double flow3 = GetFlow(flowField, count, i + index);
                    index = 3;
                    double flow4 = GetFlow(flowField, count, i + index);
                    index = 4;
                    double flow5 = GetFlow(flowField, count, i + index);

                    AddRow(time, flow1, flow2, flow3, flow4, flow5);
                }
            }
            finally
            {
                DataTable.AcceptChanges();
                DataTable.EndLoadData();
            }
        }

        /// <summary>
        /// Appends one row and writes the six values into it in field order: time first, then the
        /// five depths. It relies on Load having created the fields; before that, Fields is empty
        /// and the new row gets no values.
        /// </summary>
        public void AddRow(double time,
                            double flow1,
                            double flow2,
                            double flow3,
                            double flow4,
                            double flow5)
        {
            DataRowView rowView;

            // AddNew adds the row to the view and EndEdit commits it, so the new row sits at
            // position Count - 1 when the field values are written.
            rowView = MainDataView.AddNew();
            rowView.EndEdit();

            double[] variables = new double[] { time, flow1, flow2, flow3, flow4, flow5 };

            // variables has six entries, matching the time field and five depth fields that
            // InitializeDefaultFields adds, in the same order.
            for (int iCount = 0; iCount < Fields.Count; iCount++)
            {
                ((IEditField)Fields[iCount]).SetValue(Count - 1, variables[iCount]);
            }
        }

        public int Add()
        {
            return -1;
        }

        public FieldCollection SupportedFields()
        {
            return Fields;
        }

        /// <summary>
        /// Unknown names return null, because the Hashtable indexer yields null for a missing key.
        /// </summary>
        public IField Field(string name)
        {
            return (IField)FieldMap[name];
        }

        /// <summary>
        /// Deletes the first row over and over. Each Delete accepts changes, so Count drops by one
        /// per pass until the view is empty.
        /// </summary>
        public void Clear()
        {
            while (Count > 0)
            {
                Delete(0);
            }
        }

        public int Insert(int index)
        {
            return index;
        }

        /// <summary>
        /// AcceptChanges right after the delete removes the row from the table for good, so every
        /// later row moves down one position.
        /// </summary>
        public void Delete(int index)
        {
            MainDataView.Delete(index);
            DataTable.AcceptChanges();
        }

        public void Load(double[] times,
                                    double[] values,
                                    string fieldNamePrefix,
                                    UnitConversionManager.UnitIndex storageUnitIndex,
                                    string numericFormatterName)
        { }

        public int Count
        {
            get { return MainDataView.Count; }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Returns NaN for positions past the end of the source. These fill the unused depth
        /// columns of a short last row.
        /// </summary>
        double GetFlow(IUnitizedField flowField,
                        int count,
                        int index)
        {
            if (index >= count)
            {
                return double.NaN;
            }

            return flowField.GetDoubleValue(index);
        }

        void InitializeDataTable()
        {
            // InitializeDefaultFields later looks up the RainfallCurveTime column by name, so this
            // table must provide it.
            m_dataTable = DataTableLibrary.NewDataTable("StormEventDepths", "RainfallCurveTime");
            // This one view over the table serves as MainDataView for every field, for AddRow and
            // for Delete.
            m_dataView = new DataView(DataTable);
            m_fields = new FieldCollection();
        }

        void InitializeDefaultFields(string formatterName,
                                        UnitConversionManager.UnitIndex storageUnitIndex)
        {
            // The time field stores seconds and uses the time-in-seconds formatter, whatever units
            // are passed in.
            DataColumn column = DataTable.Columns["RainfallCurveTime"];
            IStormEventCollectionField field = new StormEventUnitizedCollectionField(column,
                                                                                        MainDataView,
                                                                                        UnitConversionManager.UnitIndex.Seconds,
                                                                                        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeInSeconds), this);

            Fields.Add(field);
            FieldMap["RainfallCurveTime"] = field;
            field.Label = TextManager.Current["rainfallcurvetime"];

            AddFlowField("StormEventDepths_StormEventDepth1", formatterName, storageUnitIndex);
            AddFlowField("StormEventDepths_StormEventDepth2", formatterName, storageUnitIndex);
            AddFlowField("StormEventDepths_StormEventDepth3", formatterName, storageUnitIndex);
            AddFlowField("StormEventDepths_StormEventDepth4", formatterName, storageUnitIndex);
            AddFlowField("StormEventDepths_StormEventDepth5", formatterName, storageUnitIndex);
        }

        void AddFlowField(string fieldName, string formatterName, UnitConversionManager.UnitIndex storageUnitIndex)
        {
            // Each depth column is added to the table as a double column, and its column name also
            // becomes the FieldMap key.
            DataColumn column = DataTable.Columns.Add(fieldName, typeof(double));
            IStormEventCollectionField field = new StormEventUnitizedCollectionField(column,
                                                                                        MainDataView,
                                                                                        storageUnitIndex, formatterName, this);

            Fields.Add(field);
            FieldMap[fieldName] = field;
            // All five depth fields share one label text.
            field.Label = TextManager.Current["StormEventDepths_StormEventDepth"];
        }

        IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        DataView MainDataView
        {
            get { return m_dataView; }
        }

        DataTable DataTable
        {
            get { return m_dataTable; }
        }

        FieldCollection Fields
        {
            get { return m_fields; }
        }

        private IDictionary FieldMap
        {
            get
            {
                if (m_fieldMap == null)
                {
                    m_fieldMap = new Hashtable();
                }

                return m_fieldMap;
            }
        }

        #endregion

    }
}
