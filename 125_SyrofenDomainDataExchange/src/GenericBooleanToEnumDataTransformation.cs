/*
 * Maps a boolean source onto an enumerated value by handing 1 or 0 to the inherited enumerated
 * transformation as its source.
 */
namespace Syrofen.Domain.DataExchange
{
    using System;
    using System.Collections;

    using Syrofen.Support.Support;


    public class GenericBooleanToEnumDataTransformation : GenericEnumeratedDataTransformation
    {
        #region Constructors

        public GenericBooleanToEnumDataTransformation(IField field,
            IDictionary fieldAttributes,
            DataExchangeBase importer)
            :
            base(field, fieldAttributes, importer)
        {

        }

        #endregion

        #region Methods
      
        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
			// For example, true or a nonzero number gives 1, while false or null gives 0.
			int @true = Convert.ToBoolean(sourceValue) ? 1 : 0;
            return base.TransformValueImpl(context, @true);
        }
        #endregion
    }
}
