namespace Syrofen.Domain.DataExchange
{
    using System;
    using System.Collections;

    using Syrofen.Support.Support;


    /// <summary>
    /// Gives the negation of the source value read as a boolean (Convert.ToBoolean; null gives
    /// true).
    /// </summary>
    public class GenericNotBooleanDataTransformation : DataTransformationBase
    {
        #region Constructors

        public GenericNotBooleanDataTransformation(
            IField field,
            IDictionary fieldAttributes,
            DataExchangeBase importer)
            :
            base(field, fieldAttributes, importer)
        {
        }
        #endregion

        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            return !Convert.ToBoolean(sourceValue);
        }
    }

}
