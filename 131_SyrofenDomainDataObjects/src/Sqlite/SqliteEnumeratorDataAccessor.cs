/*
 * Exposes the current row of a DbDataReader as typed field values for an element enumeration.
 * Reader column 0 holds the element ID, and field i is in column i+1. The constructor records the
 * storage unit of every Real field, so that GetDouble can convert stored quantities into the unit
 * the caller asks for. The accessor never advances the reader; the caller moves it between rows.
 */
using System;
using System.Data.Common;
using System.Text;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    public class SqliteEnumeratorDataAccessor : IEnumeratorDataAccessor
    {
        #region Constructors

        public SqliteEnumeratorDataAccessor(IFieldType[] fieldTypes, DbDataReader reader)
        {
            m_fieldTypes = fieldTypes;
            
            // Only Real fields get a unit entry. The entries for other fields stay unset and are
            // read only by GetDouble.
            m_storageUnits = new UnitConversionManager.UnitIndex[m_fieldTypes.Length];
            for (int fieldIndex = 0; fieldIndex < m_fieldTypes.Length; ++fieldIndex)
            {
                IFieldType fieldType = m_fieldTypes[fieldIndex];
                if (fieldType.FieldDataType() == FieldDataType.Real)
                {
                    m_storageUnits[fieldIndex] = fieldType.StorageUnit();
                }
            }

            m_reader = reader;
        }

        #endregion

        #region Public Methods

        public int GetElementID()
        {
            // Column 0 is reserved for the element ID; every field getter below adds one to skip
            // it.
            return m_reader.GetInt32(0);
        }

        public int? GetNullableInt32(int fieldIndex)
        {
            // Skip past the ID column: field 0 is reader column 1, and field 2 is reader column 3.
            int actualFieldIndex = fieldIndex + 1;

            int? value = null;
            // DBNull becomes null here, whereas GetInt32 would throw on it.
            if (!m_reader.IsDBNull(actualFieldIndex))
            {
                value = m_reader.GetInt32(actualFieldIndex);
            }

            return value;
        }

        public int GetInt32(int fieldIndex)
        {
            int actualFieldIndex = fieldIndex + 1;
            return m_reader.GetInt32(actualFieldIndex);
        }

        public double GetDouble(int fieldIndex, UnitConversionManager.UnitIndex unitIndex)
        {
            int actualFieldIndex = fieldIndex + 1;

            double quantity = m_reader.GetDouble(actualFieldIndex);
            // Conversion is skipped when the requested unit already matches the storage unit, so
            // the value comes back exactly as stored.
            if (unitIndex != m_storageUnits[fieldIndex])
            {
                quantity = UnitConversionManager.Current.UnitAt(unitIndex).ConvertFrom(quantity, UnitConversionManager.Current.UnitAt(m_storageUnits[fieldIndex]));
            }

            return quantity;
        }

        public bool GetBoolean(int fieldIndex)
        {
            int actualFieldIndex = fieldIndex + 1;
            return m_reader.GetBoolean(actualFieldIndex);
        }

        public DateTime GetDateTime(int fieldIndex)
        {
            int actualFieldIndex = fieldIndex + 1;
            return m_reader.GetDateTime(actualFieldIndex);
        }

        public string GetString(int fieldIndex)
        {
            int actualFieldIndex = fieldIndex + 1;
            return m_reader.GetString(actualFieldIndex);
        }

        public byte[] GetBlob(int fieldIndex)
        {
            int actualFieldIndex = fieldIndex + 1;
            // The value is read with GetValue and cast, so the column must hold a byte array.
            return (byte[])m_reader.GetValue(actualFieldIndex);
        }

        public IFieldType[] FieldTypes
        {
            get { return m_fieldTypes; }
        }

        #endregion

        #region Private Data Members

        private DbDataReader m_reader;
        private IFieldType[] m_fieldTypes;
        private UnitConversionManager.UnitIndex[] m_storageUnits;

        #endregion

    }
}
