/*
 * Turns each source value into a boolean with Convert.ToBoolean.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;


namespace Syrofen.Domain.DataExchange
{
    public class GenericConvertToBooleanDataTransformation : DataTransformationBase
    {
        public GenericConvertToBooleanDataTransformation(
            IField field,
            IDictionary fieldAttributes,
            DataExchangeBase importer)
            :
            base(field, fieldAttributes, importer)
        {

        }

        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
         // A null source gives false; a string must read "True" or "False", ignoring case, or a
         // FormatException is thrown.
         return Convert.ToBoolean(sourceValue);
        }

    }
}
