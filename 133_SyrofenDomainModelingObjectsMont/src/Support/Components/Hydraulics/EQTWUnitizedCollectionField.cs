/*
 * Exposes one double column of a grid DataTable as a unit-aware field whose ids are positions in a
 * DataView, not row keys. A read maps a view position to the row's key in the first column, finds
 * the row by primary key, and converts the stored value to the working unit. A write converts back
 * to the storage unit. The owning list manager supplies the row count for GetValues and assigns Id
 * and TailwaterElevation. It can also rebind the column and view through Update after it rebuilds
 * its table.
 */
using System;
using System.Collections;
using System.Data;
using Syrofen.Domain.ModelingObjects.Montana.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydraulics
{
	public class EQTWUnitizedCollectionField : IEQTWCollectionField
	{
        #region Constructors
        /// <summary>
        /// The working unit starts equal to the storage unit, so values pass through unconverted
        /// until a caller changes WorkingUnitIndex.
        /// </summary>
        public EQTWUnitizedCollectionField(Guid guid, DataColumn dataColumn, DataView mainDataView, UnitConversionManager.UnitIndex storageUnitIndex, string numericFormatterName, ICollectionFieldListManager cflm)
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

        #region Field Members

        /// <summary>
        /// Needed when the owner replaces its table or view; without it, reads and writes keep
        /// going to the old ones.
        /// </summary>
        public void Update(DataColumn column, DataView dataView)
        {
            m_dataColumn = column;
            m_dataView = dataView;
        }

        public object GetValue(int id)
        {
            // Conversion uses this field's working and storage unit indexes through UnitLibrary.
            return UnitLibrary.GetValueInWorkingUnit(GetValueImpl(id), this);
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary returnVal = new Hashtable(ids.Count);
            for (int i = 0; i < ids.Count; i++)
            {
                int id = ids[i];
                returnVal[id] = this.GetValue(id);
            }

            return returnVal;
        }

        /// <summary>
        /// Ids are taken as the positions 0 to Count-1 of the list manager's Count, not from the
        /// view directly.
        /// </summary>
        public IDictionary GetValues()
        {
            IDictionary returnVal = new Hashtable(CollectionFieldListManager.Count);
            for (int i = 0; i < CollectionFieldListManager.Count; i++)
            {
                int id = i;
                returnVal[id] = this.GetValue(id);
            }

            return returnVal;
        }

        // Not used by ListManagers.

        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new ApplicationException("SetValues not supported.");
        }

        /// <summary>
        /// A null value is turned into DBNull before conversion. Any exception, such as a missing
        /// row or a value that does not convert to double, is only written to the trace at Debug
        /// level, so callers get no error.
        /// </summary>
        public void SetValue(int id, object value)
        {
            try
            {
                // Column 0 of the view row is the ItemID key, which Rows.Find needs because the
                // table's primary key is that column.
                int rowGUID = (int)MainDataView[id][0];
                //Get the DataTable and Columnname
                //Use DataTable.Rows.Find method.
                DataRow row = DataColumn.Table.Rows.Find(rowGUID);
                if (value == null)
                    value = DBNull.Value;
                double storageUnitsValue = (double)UnitLibrary.GetValueInStorageUnit(value, this);
                //set value using DataRow[column name or id] = DataColumn
                row[DataColumn] = storageUnitsValue;
            }
            catch (Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "SetValue", ex);
            }
        }

        public double GetDoubleValue(int id)
        {
            return (double)this.GetValue(id);
        }

        #endregion Field Members

        #region IElevationFlowTailwaterCollectionField Members

        public Guid Guid
        {
            get { return m_guid; }
        }

        /// <summary>
        /// The owner uses this to order tailwater columns, detect duplicate elevations and build
        /// the column name; the headwater field holds double.MinValue.
        /// </summary>
        public double TailwaterElevation
        {
            get { return m_doubleTailwaterElevation; }
            set { m_doubleTailwaterElevation = value; }
        }

        /// <summary>
        /// Set by the owner to the position the field was inserted at, or -1 when it was appended.
        /// </summary>
        public int Id
        {
            get { return m_intIndex; }
            set { m_intIndex = value; }
        }

        #endregion
        
        #region ICollectionField Members

        public string Notes
        {
            get { return m_stringNotes; }
            set { m_stringNotes = value; }
        }

        #endregion

        #region IField Members

        public string Name
        {
            get { return DataColumn.ColumnName; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        #endregion        

        #region IDescribable Members

        public string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value; }
        }
        #endregion

        #region ICategorizable Members
        /// <summary>
        /// Always empty; assigned values are ignored.
        /// </summary>
        public string Category
        {
            get { return string.Empty; }
            set { }
        }

        #endregion

        #region IPresentable Members
        /// <summary>
        /// Returned for positions past the end of the view and for DBNull cells, so reads of
        /// missing data give 0 instead of failing.
        /// </summary>
        public object DefaultValue
        {
            get { return 0d; }
        
        }

        #endregion

        #region IUnitizedField Members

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
        #endregion



        #region Helper Methods
         //GetValueImpl:
        private object GetValueImpl(int id)
        {
            // Example: with 3 rows in the view, id 3 returns 0 without touching the table.
            if (MainDataView.Count == 0 || id >= MainDataView.Count)
            {
                return DefaultValue;
            }

            //Get RowID of (id)th row
            int rowGUID = (int)MainDataView[id][0];

            //Get the DataTable and Columnname
            //Use DataTable.Rows.Find method.
            DataRow row = DataColumn.Table.Rows.Find(rowGUID);
            //get value using DataRow[column name or id]
            object val = row[DataColumn];
            if (val == DBNull.Value)
            {
                return DefaultValue;
            }
            return val;
        }

        #endregion Helper Methods

        #region Properties
        private DataView MainDataView
        {
            get { return m_dataView; }
        }

        private DataColumn DataColumn
        {
            get { return m_dataColumn; }
        }                           

        private ICollectionFieldListManager CollectionFieldListManager
        {
            get { return m_cflm; }
        }
        #endregion
        
        #region Private Data Members
        private DataColumn m_dataColumn;
        private DataView m_dataView;
        
        private ICollectionFieldListManager m_cflm;

        private string m_stringNotes;
        private string m_stringLabel;

        private UnitConversionManager.UnitIndex m_storageUnitIndex;
        private UnitConversionManager.UnitIndex m_workingUnitIndex;

        private Guid m_guid;

        private double m_doubleTailwaterElevation;
        private int m_intIndex;

        private string m_stringNumericFormatterName;
        #endregion
    }
}
