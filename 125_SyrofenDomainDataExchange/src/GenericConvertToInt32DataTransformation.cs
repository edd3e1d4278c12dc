/*
 * Turns each source value into an int with Convert.ToInt32.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;


namespace Syrofen.Domain.DataExchange
{
    public class GenericConvertToInt32DataTransformation : DataTransformationBase
    {
        #region Constructors

        public GenericConvertToInt32DataTransformation(
            IField field,
            IDictionary fieldAttributes,
            DataExchangeBase importer)
            :
            base(field, fieldAttributes, importer)
        {

        }
        #endregion

        #region Methods
       

        protected override object TransformValueImpl(
            DataTransformationContext context,
            object sourceValue)
        {
            // A null source gives 0, and doubles round to the nearest even integer: 2.5 gives 2
            // and 3.5 gives 4. Values outside the Int32 range throw OverflowException.
            return Convert.ToInt32(sourceValue);
        }

        #endregion

    }
}
