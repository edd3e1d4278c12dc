/*
 * Event data for a unit dimension change, carrying a type category string, the storage unit and a
 * numeric formatter. The values are set once in the constructor and exposed through read-only
 * properties.
 */
using System;
using Syrofen.Support.Units;


namespace Syrofen.Mapping.Adapting
{

    public class UnitDimensionChangedEventArgs : EventArgs
    {
        private string m_typeCategory;

        private Unit m_storageUnit;

        private NumericFormatter m_numericFormatter;


        /// <summary>
        /// None of the arguments is checked, so any of the three may be null.
        /// </summary>
        public UnitDimensionChangedEventArgs(string typeCategory, Unit storageUnit, NumericFormatter numericFormatter)
        {
            m_typeCategory = typeCategory;
            m_storageUnit = storageUnit;
            m_numericFormatter = numericFormatter;
        }


        public string TypeCategory
        {
            get
            {
                return m_typeCategory;
            }
        }

        public Unit StorageUnit
        {
            get
            {
                return m_storageUnit;
            }
        }

        public NumericFormatter NumericFormatter
        {
            get
            {
                return m_numericFormatter;
            }
        }
    }

}
