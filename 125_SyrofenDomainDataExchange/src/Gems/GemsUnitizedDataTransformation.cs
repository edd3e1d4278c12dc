using System;
using System.Collections; // Used by IDictionary and IDictionaryEnumerator

using Unit = Syrofen.Support.Units.Unit;

namespace Syrofen.Domain.DataExchange.Gems
{
    using Support = Syrofen.Support.Support;

    /// <summary>
    /// Handles changing the source unit type into the destination unit type.
    /// </summary>
    public class GemsUnitizedDataTransformation : DataTransformationBase, IUnitizedDataTransformation
	{
        #region Construction

        /// <summary>
        /// Base unitized data transformation that determines the units from the fields assigned
        /// </summary>
        /// <param name="field">field</param>
        /// <param name="fieldAttributes">fieldAttributes</param>
        /// <param name="importer">Implementation of <see cref="DataExchangeBase"/></param>
        public GemsUnitizedDataTransformation(
			Support.IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
            // The importer's data source must be a GemsImporterDataSourceBase, or the cast throws.
            GemsImporterDataSourceBase dataSource =
                (GemsImporterDataSourceBase)(importer.ImporterDataSource);
            IUnitizedField unitizedField = (IUnitizedField)field;
            // Values are converted into the field's storage unit. GemsLibrary supplies the source
            // and display units.
            m_toUnit = Unit.FromIndex(unitizedField.StorageUnitIndex);
            GemsLibrary.GetGemsUnits(fieldAttributes, dataSource, unitizedField,
                ref m_fromUnit, ref m_displayUnit);
		}

        #endregion

        #region methods

        public virtual Unit GetDisplayUnit()
        {
            return m_displayUnit;
        }

        protected override object TransformValueImpl(
            DataTransformationContext context, object sourceValue)
        {
            if (sourceValue != System.DBNull.Value)
            {
                double doubleValue = Convert.ToDouble(sourceValue);
                return m_toUnit.ConvertFrom(doubleValue, m_fromUnit);
            }
            return null;
        }

        #endregion //methods

        #region Fields

        protected Unit m_toUnit;
        protected Unit m_fromUnit;
        protected Unit m_displayUnit;

        #endregion // Fields
	}
}
