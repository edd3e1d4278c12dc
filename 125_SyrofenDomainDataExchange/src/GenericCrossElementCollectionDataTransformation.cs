namespace Syrofen.Domain.DataExchange
{
    using System.Collections;

    using Syrofen.Support.Support;

    /// <summary>
    /// Sealed, parameterless use of the cross-element collection transformation, with no behaviour
    /// of its own.
    /// </summary>
    public sealed class GenericCrossElementCollectionDataTransformation : CrossElementCollectionDataTransformationBase
    {
        public GenericCrossElementCollectionDataTransformation(IField field,
            IDictionary fieldAttributes,
            DataExchangeBase importer)
            :
            base(field, fieldAttributes, importer)
        {
        }
    }
}
