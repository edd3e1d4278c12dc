/*
 * Replaces each source value with the text that the current TextManager holds under that value
 * used as a key.
 */
using System.Collections;
using Syrofen.Support.Support;


namespace Syrofen.Domain.DataExchange
{
    /// <summary>
    /// Exports Messages from TextManager
    /// </summary>
    public class TextManagerDataTransformation : DataTransformationBase
    {
        #region Constructors

        public TextManagerDataTransformation(IField field,
            IDictionary fieldAttributes,
            DataExchangeBase dataExchange)
            : base(field, fieldAttributes, dataExchange)
        {

        }

        #endregion

        #region Properties

        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {  
            // The source value must be a string or null; any other type makes the cast throw
            // InvalidCastException.
            return TextManager.Current[(string)sourceValue];
        }
        #endregion

    }
}
