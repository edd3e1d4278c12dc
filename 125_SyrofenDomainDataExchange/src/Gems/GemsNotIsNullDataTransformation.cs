/*
 * Turns a source value into a presence flag: DBNull.Value gives false, and any other value gives
 * true, a plain null reference included.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.Gems
{
    public class GemsNotIsNullDataTransformation : DataTransformationBase
    {
        #region Constructors

        public GemsNotIsNullDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer) :
            base(field, fieldAttributes, importer)
        {
        }

        #endregion

        #region Overrides

        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            // DBNull.Value is the single DBNull instance, so this reference comparison catches
            // every database null.
            return (sourceValue == DBNull.Value) ? false : true;
        }

        #endregion
    }
}
