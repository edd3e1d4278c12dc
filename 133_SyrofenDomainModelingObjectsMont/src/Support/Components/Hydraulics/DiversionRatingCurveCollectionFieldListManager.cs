/*
 * Keeps a headwater-to-flow rating table in an in-memory DataTable. Field 0 holds the headwater
 * elevation, and each later field holds the flow for one outfall. The constructor builds the table
 * and view and then the elevation field. AddOutfall adds a double column, wraps it in a field and
 * registers that field both in the ordered Fields list and in a map keyed by column name. Rows
 * come only from AddElevation, which writes the elevation through its field; other fields then
 * fill that row by view index. Write stores the outfalls, the row and field counts and the values
 * row by row, and Read replays the same order.
 */
namespace Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydraulics
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using Syrofen.Domain.ModelingObjects.Montana.Library;
    using Syrofen.Support.Library;
    using Syrofen.Support.Storage;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Support.User;

    #endregion
    public class DiversionRatingCurveCollectionFieldListManager : IDiversionRatingTableCollectionFieldListManager
    {
        #region Constructors and Dispose

        /// <summary>
        /// Assignment order matters. InitializeDefaultFields uses the table, view and field list
        /// made by InitializeDataTable, and it uses ElevationFormatter, so the formatters must be
        /// stored before either call.
        /// </summary>
        public DiversionRatingCurveCollectionFieldListManager(string name,
                                       IDomainDataSet domainDataSet,
                                       NumericFormatter elevationFormatter,
                                       NumericFormatter flowFormatter,
                                       IMessageHandler messageHandler)
        {
            m_stringName = name;
            m_messageHandler = messageHandler;
            m_domainDataSet = domainDataSet;
            m_elevationFormatter = elevationFormatter;
            m_flowFormatter = flowFormatter;
            InitializeDataTable();
            InitializeDefaultFields();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the outfall fields without the headwater field. For example, headwater plus two
        /// outfalls gives a Fields.Count of 3 and returns 2 fields.
        /// </summary>
        public FieldCollection Columns()
        {
            FieldCollection columns = new FieldCollection(Fields.Count);

            for (int i = 1; i < Fields.Count; i++)
            {
                columns.Add(Fields[i]);
            }

            return columns;
        }

        public void AddOutfall(int outfallID, string outfallLabel)
        {
            // The ID and label are joined into the column name, so outfall 3 labelled "Weir"
            // becomes "3_Weir". Adding the same pair again does nothing, but the same ID with a
            // new label makes a second column.
            string columnName = outfallID.ToString() + "_" + outfallLabel;

            if (!DataTable.Columns.Contains(columnName))
            {
                DataColumn column = DataTable.Columns.Add(columnName, typeof(double));

                // Outfall flows are stored in cubic feet per second and displayed with the flow
                // formatter.
                IDiversionCollectionField field =  new DiversionUnitizedCollectionField(Guid.NewGuid(),
                                                                               column,
                                                                               MainDataView,
                                                                               UnitConversionManager.UnitIndex.CubicFeetPerSecond,
                                                                               FlowFormatter.Name,
                                                                               this);
                field.OutfallID = outfallID;
                field.OutfallLabel = outfallLabel;
                
                // Positive IDs get the localized suffix text, while zero or negative IDs show the
                // plain label.
                if (outfallID > 0)
                {
                    field.Label = TextManager.Current["div_OutfallWithSuffix", outfallLabel];
                }
                else
                {
                    field.Label = outfallLabel;
                }

        
                ((DiversionUnitizedCollectionField)field).Id = Fields.Count;
                // Id was set to Fields.Count just before the add, so each outfall field's Id
                // equals its index in Fields.
                Fields.Add(field);
                // Keyed by column name, which is what Field(name) looks up.
                FieldMap[column.ColumnName] = field;
            }
        }

        public void AddElevation(double headwater)
        {
            AddElevation(headwater, UnitConversionManager.UnitIndex.Feet);
        }

        /// <summary>
        /// The value is taken in the elevation formatter's display unit and converted to the
        /// field's storage unit of feet.
        /// </summary>
        public void AddElevation(double hw, UnitConversionManager.UnitIndex workingUnit)
        {

            UnitConversionManager.UnitIndex workUnit = workingUnit;
            var unitConversion = UnitConversionManager.Current;
            NumericFormatter elevationFormatter = ElevationFormatter;
            workUnit = unitConversion.UnitIndexFor(elevationFormatter.DisplayUnit);


                // EndEdit commits the new row to the view. The view has no sort or filter, so the
                // row lands last and Count - 1 is its index.
                DataRowView drv = this.MainDataView.AddNew();
                drv.EndEdit();


                // The Index of the item we just added.
                IEditField hwField = (IEditField)Field("PondElevationFlowCurve_PondElevation");
                ((IUnitizedField)hwField).WorkingUnitIndex = workUnit;
                // The working unit is restored to the storage unit afterwards, so later reads and
                // writes through this shared field are not converted.
                hwField.SetValue(Count -1, hw);
                ((IUnitizedField)hwField).WorkingUnitIndex = ((IUnitizedField)hwField).StorageUnitIndex;

            // Commits the added row so that the table holds no pending changes.
            DataTable.AcceptChanges();
        }

        public int Insert(int index)
        {
            return 0;
        }

        /// <summary>
        /// Rows must be created through AddElevation, which also sets the elevation.
        /// </summary>
        public int Add()
        {
            throw new ApplicationException("Do not use this Add() method directly.");
        }

        /// <summary>
        /// id is a view position, not a key. After AcceptChanges removes the row, the later
        /// positions shift down by one.
        /// </summary>
        public void Delete(int id)
        {
            MainDataView.Delete(id);
            DataTable.AcceptChanges();
        }

        public FieldCollection SupportedFields()
        {
            return Fields;
        }

        /// <summary>
        /// Only rows are removed; outfall columns and fields remain.
        /// </summary>
        public void Clear()
        {
            DataTable.Clear();
            DataTable.AcceptChanges();
        }

        /// <summary>
        /// Unknown names return null.
        /// </summary>
        public IField Field(string name)
        {
            if (FieldMap.Contains(name))
            {
                return (IField)FieldMap[name];
            }

            return null;
        }

        /// <summary>
        /// Layout: outfall count, then each outfall's ID and label, then row count, field count,
        /// and every row's values in Fields order with elevation first. Two outfalls and three rows
        /// give 9 doubles. TableSize is only added to, so repeated writes keep accumulating.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageBinaryWriteStream stream = astream as IStorageBinaryWriteStream;

            FieldCollection columns = Columns();

            stream.Write(columns.Count);
            TableSize += StoredSize.OfInt;

            for (int i = 0; i < columns.Count; i++)
            {
                IDiversionCollectionField outfallField = (IDiversionCollectionField)columns[i];

                stream.Write(outfallField.OutfallID);
                TableSize += StoredSize.OfInt;

                stream.Write(outfallField.OutfallLabel);
                TableSize += StoredSize.OfString(outfallField.OutfallLabel);
            }

            stream.Write(Count);
            TableSize += StoredSize.OfInt;

            FieldCollection fields = SupportedFields();
            stream.Write(fields.Count);
            TableSize += StoredSize.OfInt;

            for (int i = 0; i < Count; i++)
            {
                for (int j = 0; j < fields.Count; j++)
                {
                    IDiversionCollectionField currentColumn = (IDiversionCollectionField)fields[j];
                    // Values come out in each field's working unit, which is its storage unit
                    // unless a caller changed it.
                    stream.Write(currentColumn.GetDoubleValue(i));
                    TableSize += StoredSize.OfDouble;
                }
            }
        }

        /// <summary>
        /// Outfalls are recreated before any row, so Fields indexes match the written column order.
        /// This assumes the manager held only the headwater field when Read began.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageBinaryReadStream stream = astream as IStorageBinaryReadStream;

            int outfallCount = stream.ReadInt();

            for (int i = 0; i < outfallCount; i++)
            {
                int outfallID = stream.ReadInt();
                string outfallLabel = stream.ReadString();

                AddOutfall(outfallID, outfallLabel);
            }

            // This is a row count, unrelated to the TableSize byte tally.
            int tableSize = stream.ReadInt();
            int colCounter = stream.ReadInt();

            for (int i = 0; i < tableSize; i++)
            {
                for (int j = 0; j < colCounter; j++)
                {
                    // Add a value to the elevation column 
                    if (j == 0)
                    {
                        // Column 0 comes first in each row and creates row i, so the outfall
                        // values that follow have a row to land in.
                        AddElevation(stream.ReadDouble());
                    }
                    else
                    {
                        IDiversionCollectionField currentColumn = (IDiversionCollectionField)Fields[j];
                        currentColumn.SetValue(i, stream.ReadDouble());
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Row count of the view, which bounds the row indexes that every field accepts.
        /// </summary>
        public int Count
        {
            get { return MainDataView.Count; }
        }

        public string Name
        {
            get { return m_stringName; }
        }

        public long TableSize
        {
            get { return m_longTableSize; }
            set { m_longTableSize = value; }
        }

        #endregion

        #region Private Methods

        private void InitializeDataTable()
        {
            // The elevation column name must match the key used by InitializeDefaultFields and
            // AddElevation.
            m_dataTable = DataTableLibrary.NewDataTable("PondElevationFlowCurve", "PondElevationFlowCurve_PondElevation");
            m_dataView = new DataView(DataTable);
            m_fields = new FieldCollection();
        }

        private void InitializeDefaultFields()
        {

            DataColumn columnComponentID = DataTable.Columns["PondElevationFlowCurve_PondElevation"];
            DiversionUnitizedCollectionField pondElevationDataField = 
                                    new DiversionUnitizedCollectionField(Guid.NewGuid(),
                                                                         columnComponentID,
                                                                         MainDataView,
                                                                         UnitConversionManager.UnitIndex.Feet,
                                                                         this.ElevationFormatter.Name,
                                                                         this);
            // An OutfallID of -1 marks the headwater field. Columns() skips it, so Write never
            // lists it as an outfall.
            pondElevationDataField.OutfallID = -1;
            pondElevationDataField.OutfallLabel = "Headwater";

            Fields.Add(pondElevationDataField);
            FieldMap["PondElevationFlowCurve_PondElevation"] = Fields[Fields.Count - 1];
            pondElevationDataField.Label = TextManager.Current["PondElevationFlowCurve_PondElevation"];

        }
        #endregion

        #region Unprotected Fields

        private DataTable m_dataTable;
        private DataView m_dataView;
        private FieldCollection m_fields;
        IDictionary m_fieldMap;
        private string m_stringName;

        private IDomainDataSet m_domainDataSet;
        private NumericFormatter m_elevationFormatter;
        private NumericFormatter m_flowFormatter;
        private IMessageHandler m_messageHandler;

        private long m_longTableSize;

        #endregion

        #region Properties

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

        IDictionary FieldMap
        {
            get
            {
                // Created lazily on first use.
                if (m_fieldMap == null)
                {
                    m_fieldMap = new Hashtable();
                }

                return m_fieldMap;
            }
        }

        NumericFormatter ElevationFormatter
        {
            get { return m_elevationFormatter; }
        }

        NumericFormatter FlowFormatter
        {
            get { return m_flowFormatter; }
        }

        IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }
        #endregion
    }
}
