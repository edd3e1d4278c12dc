namespace Syrofen.Domain.DataExchange
{
    using System.Collections;

    using Syrofen.Support.Support;


    /// <summary>
    /// Adds no override, so values are transformed entirely by DataTransformationBase.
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

    }

}
