/*
 * Reads and writes one double column of a shared DataTable, addressing rows by their position in a
 * DataView. Each access converts between the field's storage unit and its working unit through
 * UnitLibrary. The list manager creates one field per column and passes itself as owner, and the
 * owner's Count bounds GetValues(). The working unit starts equal to the storage unit, so no
 * conversion happens until a caller changes it.
 */
namespace Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydraulics
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Data;
    using Syrofen.Domain.ModelingObjects.Montana.Library;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    #endregion

    public class DiversionUnitizedCollectionField : IDiversionCollectionField
    {
        #region Constructors and Dispose

        /// <summary>
        /// cflm is the owning list manager. The working unit starts equal to the storage unit.
        /// </summary>
        public DiversionUnitizedCollectionField(Guid guid, DataColumn dataColumn, 
                                     DataView mainDataView, UnitConversionManager.UnitIndex storageUnitIndex,
                                     string numericFormatterName,
                                     ICollectionFieldListManager cflm)
        {
            m_guid = guid;
            m_dataColumn = dataColumn;
            m_dataView = mainDataView;
            m_storageUnitIndex = storageUnitIndex;
            m_workingUnitIndex = m_storageUnitIndex;
            m_cflm = cflm;
            m_stringNumericFormatterName = numericFormatterName;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Rebinds the field to another column and view without touching units or labels.
        /// </summary>
        public void Update(DataColumn column, DataView dataView)
        {
            m_dataColumn = column;
            m_dataView = dataView;
        }

        /// <summary>
        /// The raw stored value is converted from the storage unit into the current working unit.
        /// </summary>
        public object GetValue(int id)
        {
            return UnitLibrary.GetValueInWorkingUnit(GetValueImpl(id), this);
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary returnValue = new Hashtable(ids.Count);

            for (int i = 0; i < ids.Count; i++)
            {
                int id = ids[i];

                returnValue[id] = GetValue(id);
            }

            return returnValue;
        }

        /// <summary>
        /// Keys are view positions from 0 to the owner's Count - 1.
        /// </summary>
        public IDictionary GetValues()
        {
            IDictionary returnValue = new Hashtable(CollectionFieldListManager.Count);

            for (int i = 0; i < CollectionFieldListManager.Count; i++)
            {
                returnValue[i] = GetValue(i);
            }

            return returnValue;
        }

        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new ApplicationException("SetValues not supported.");
        }

        /// <summary>
        /// id is a view position. Column 0 of that view row is read as an int key and looked up
        /// with Rows.Find, so the table needs a primary key there. A null value becomes DBNull
        /// before conversion. Any exception is traced and swallowed, so the caller gets no error
        /// and the cell keeps its old value.
        /// </summary>
        public void SetValue(int id, object value)
        {
            try
            {
                int rowID = (int)MainDataView[id][0];

                DataRow row = DataColumn.Table.Rows.Find(rowID);

                if (value == null)
                {
                    value = DBNull.Value;
                }

                /// 'value' can be string.
                double newValue = (double)UnitLibrary.GetValueInStorageUnit(value, this);

                // The value has already been converted to the storage unit.
                row[DataColumn] = newValue;
            }
            catch (Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SetValue", ex);
            }
        }

        /// <summary>
        /// The cast holds for missing cells too, since DefaultValue is the double 0.0.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            return (double) GetValue(id);
        }
        #endregion

        #region Properties

        public Guid Guid
        {
            get { return m_guid; }
        }

        public int Id
        {
            get { return m_intIndex; }
            set { m_intIndex = value; }
        }

        public string Notes 
        {
            get { return m_stringNotes; }
            set { m_stringNotes = value; }
        }

        public string Name
        {
            get { return DataColumn.ColumnName; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.CalculationOptions; }
        }

        public string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value; }
        }

        public string Category
        {
            get { return string.Empty; }
            set{}
        }

        public object DefaultValue
        {
            get { return 0.0; }
        }


        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_workingUnitIndex; }
            set { m_workingUnitIndex = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return m_storageUnitIndex; }
            set { m_storageUnitIndex = value; }
        }

        public string NumericFormatterName
        {
            get { return m_stringNumericFormatterName; }
        }

        public int OutfallID
        { 
            get { return m_intOutfallID; }
            set { m_intOutfallID = value; }
        }

        public string OutfallLabel
        { 
            get { return m_stringOutfallLabel; }
            set { m_stringOutfallLabel = value; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// An empty view, or an id at or past Count, gives 0.0. With 3 rows, id 3 returns 0.0. A
        /// DBNull cell also reads as 0.0, so reads never return null.
        /// </summary>
        private object GetValueImpl(int id)
        {
            if (MainDataView.Count == 0 || id >= MainDataView.Count)
            {
                return DefaultValue;
            }

            int rowID = (int)MainDataView[id][0];

            DataRow row = DataColumn.Table.Rows.Find(rowID);

            object returnValue = row[DataColumn];

            if (returnValue == DBNull.Value)
            {
                return DefaultValue;
            }

            return returnValue;
        }
        #endregion

        #region Unprotected Fields
 
        DataColumn m_dataColumn;
        DataView m_dataView;
        ICollectionFieldListManager m_cflm;

        Guid m_guid;
        int m_intIndex;
        string m_stringNotes;

        string m_stringLabel;

        string m_stringNumericFormatterName;

        private UnitConversionManager.UnitIndex m_storageUnitIndex;
        private UnitConversionManager.UnitIndex m_workingUnitIndex;

        private int m_intOutfallID;

        private string m_stringOutfallLabel;

        #endregion

        #region Properties

        DataView MainDataView
        {
            get { return m_dataView; }
        }

        DataColumn DataColumn
        {
            get { return m_dataColumn; }
        }

        ICollectionFieldListManager CollectionFieldListManager
        {
            get { return m_cflm; }
        }

        #endregion
    }
}
