using System.Collections; // Used by IDictionary and IDictionaryEnumerator

namespace Syrofen.Domain.DataExchange.Gems
{
    using Support = Syrofen.Support.Support;

    /// <summary>
    /// Handles comparing GEMS current Enumerations with schema current Enumerations.
    /// </summary>
    public class GemsDomainElementTypeDataTransformation : GenericEnumeratedDataTransformation
	{
        #region Construction
        /// <summary>
        /// GemsDomainElementTypeDataTransformation ctor
        /// </summary>
        /// <param name="field">field</param>
        /// <param name="fieldAttributes">fieldAttributes</param>
        /// <param name="importer">Implementation of <see cref="DataExchangeBase"/></param>
        public GemsDomainElementTypeDataTransformation(
			Support.IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}
        #endregion //construction
	}

    /// <summary>
    /// Unlike GemsDomainElementTypeDataTransformation, this derives straight from
    /// DataTransformationBase and adds no enumerated mapping of its own.
    /// </summary>
    public class GemsDomainElementTypeNoEnumDataTransformation : DataTransformationBase {
    
        #region Construction

        /// <summary>
        /// All behaviour comes from DataTransformationBase.
        /// </summary>
        public GemsDomainElementTypeNoEnumDataTransformation(
            Support.IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer) {
		}
        #endregion
	}
}
