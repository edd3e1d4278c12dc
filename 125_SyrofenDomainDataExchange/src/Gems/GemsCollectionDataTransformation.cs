using System.Collections; // Used by IDictionary and IDictionaryEnumerator

namespace Syrofen.Domain.DataExchange.Gems
{
    using Support = Syrofen.Support.Support;

    /// <summary>
    /// Collection data transformation for GEMS data sources.
    /// </summary>
    public class GemsCollectionDataTransformation : CollectionDataTransformationBase
	{
        #region Construction

        /// <summary>
        /// Base class used for collection specific data transformations
        /// </summary>
        /// <param name="field">field</param>
        /// <param name="fieldAttributes">fieldAttributes</param>
        /// <param name="importer">Implementation of <see cref="DataExchangeBase"/></param>
        public GemsCollectionDataTransformation(
			Support.IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}

        #endregion
	}
}
