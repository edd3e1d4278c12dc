/*
 * Wraps one DataRow of a table section so values can be read and written by column label, either
 * as text or as a number converted into the column's output unit. The row keeps the column count
 * and the field definitions it was created with. WriteOutData turns the values into one
 * space-separated line.
 */
using System.Collections;
using System.Data;
using System.Globalization;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmInputRow : SwmmElement
    {
        #region Fields

        private readonly DataRow m_dr;
        private int m_intColumnCount;
        private readonly Hashtable m_FieldDefinitions;
        private string m_stringDescription = string.Empty;

        #endregion Fields

        #region Constructors

        public SwmmInputRow(DataRow dr, int columnCount, Hashtable fieldDefinitions)
        {
            m_FieldDefinitions = fieldDefinitions;
            ColumnCount = columnCount;
            m_dr = dr;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Joins the first ColumnCount values, each followed by a space, then a newline. For
        /// example, values J1 and 100 give "J1 100 " plus a newline. Columns added to the table
        /// after this row was wrapped are left out.
        /// </summary>
        public override string WriteOutData()
        {
            var outData = string.Empty;

            for (var i = 0; i < ColumnCount; i++)
            {
                outData += DataRow[i] + " ";
            }
            return outData += "\n";
        }

        public void SetValue(string fieldLabel, string val)
        {
            DataRow[fieldLabel] = val;
        }

        /// <summary>
        /// Copies each named field as text into targetRow. Both tables must have every named
        /// column, or the DataRow indexer throws ArgumentException.
        /// </summary>
        public void CopyFieldsToDataRow(SwmmInputRow targetRow, params string[] fields)
        {
            foreach (string fieldName in fields)
            {
                string val = GetValue(fieldName);
                targetRow.SetValue(fieldName, val);
            }
        }

        public string GetValue(string fieldLabel)
        {
            return DataRow[fieldLabel].ToString();
        }

        /// <summary>
        /// Picks the field's SI unit for Si, its US unit for UsCustomary, and the SI unit for any
        /// other value. It passes the value and its unit to ConvertFrom on that unit, then stores
        /// the result as invariant-culture text. The label must name a unitized field: a plain
        /// SwmmField fails the cast, and an unknown label gives a null lookup.
        /// </summary>
        public void SetValue(string fieldLabel, double val, Support.Units.Unit valUnit, Support.Units.UnitConversionManager.UnitSystemIndex unitSystem)
        {
            SwmmUnitizedField unitField = (SwmmUnitizedField) m_FieldDefinitions[fieldLabel];

            Support.Units.Unit valUnitInOutUnitSystem;

            switch (unitSystem)
            {
                case Support.Units.UnitConversionManager.UnitSystemIndex.Si:
                    valUnitInOutUnitSystem = unitField.SiUnit;
                    break;
                case Support.Units.UnitConversionManager.UnitSystemIndex.UsCustomary:
                    valUnitInOutUnitSystem = unitField.UsUnit;
                    break;
                default:
                    valUnitInOutUnitSystem = unitField.SiUnit;
                    break;
            }

            double convertedVal = valUnitInOutUnitSystem.ConvertFrom(val, valUnit);
            SetValue(fieldLabel, convertedVal.ToString(CultureInfo.InvariantCulture));
        }

        #endregion Methods

        #region Properties

        public string Description
        {
            get
            {
                return m_stringDescription;
            }
            set
            {
                m_stringDescription = value;
            }
        }

        public DataRow DataRow
        {
            get
            {
                return m_dr;
            }
        }

        protected int ColumnCount
        {
            get
            {
                return m_intColumnCount;
            }
            set
            {
                m_intColumnCount = value;
            }
        }

        #endregion Properties
    }
}
