namespace Syrofen.Domain.DataExchange
{
    using System.Collections;

    using Syrofen.Support.Support;

    /// <summary>
    /// The cross-element collection transformation as it stands, for maps that need nothing more.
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
