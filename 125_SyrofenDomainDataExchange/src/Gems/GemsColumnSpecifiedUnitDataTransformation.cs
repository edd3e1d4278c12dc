using System;
using System.Collections; // Used by IDictionary and IDictionaryEnumerator

using Unit = Syrofen.Support.Units.Unit;

namespace Syrofen.Domain.DataExchange.Gems
{
    using Support = Syrofen.Support.Support;

    /// <summary>
    /// Unit transformation for which there is another column in the database that determines what
    /// unit to use for display purposes.
    /// </summary>
    public class GemsColumnSpecifiedUnitDataTransformation : GemsUnitizedDataTransformation
    {
        #region construction

        /// <summary>
        /// GemsColumnSpecifiedUnitDataTransformation ctor
        /// </summary>
        /// <param name="field">field</param>
        /// <param name="fieldAttributes">fieldAttributes</param>
        /// <param name="importer">Implementation of <see cref="DataExchangeBase"/></param>
        public GemsColumnSpecifiedUnitDataTransformation(
            Support.IField field, IDictionary fieldAttributes, DataExchangeBase importer)
            : base(field, fieldAttributes, importer)
        {
        }
        #endregion //construction

        #region methods
        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            // The context must be a CollectionDataTransformationContext, or the cast throws.
            CollectionDataTransformationContext collectionContext = (CollectionDataTransformationContext)context;
            // m_field holds, at the same collection index, an enum value that chooses the display
            // unit. Zero or below keeps the unit set in the constructor.
            int otherFieldValue = Convert.ToInt32(m_field.GetValue(collectionContext.Index));
            if (otherFieldValue > 0)
            {
                // The display unit is instance state, so after a row sets it, it stays in effect
                // for later rows whose value is zero or below.
                m_displayUnit = Unit.FromDimensionEnum(m_toUnit.Dimension, otherFieldValue);
            }
            return base.TransformValueImpl(context, sourceValue);
        }

        #endregion //methods
    }
}
