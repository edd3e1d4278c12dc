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
    /// Unlike GemsDomainElementTypeDataTransformation, this takes no enumerated mapping from the
    /// map: a GEMS element type code becomes the ID of the target's element type that GemsLibrary
    /// gives that code, or null when none does.
    /// </summary>
    public class GemsDomainElementTypeNoEnumDataTransformation : DataTransformationBase {
    
        #region Construction

        public GemsDomainElementTypeNoEnumDataTransformation(
            Support.IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer) {
		}
        #endregion

        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            if (sourceValue == null || sourceValue == System.DBNull.Value)
                return null;
            int gemsType = System.Convert.ToInt32(sourceValue);
            foreach (IDomainElementType domainElementType in m_importer.DomainDataSet.DomainDataSetType().DomainElementTypes())
            {
                try
                {
                    if (GemsLibrary.GetGemsDomainElementTypeFor((DomainElementType)domainElementType.Id) == gemsType)
                        return domainElementType.Id;
                }
                catch (System.IndexOutOfRangeException)
                {
                    // A type with no GEMS counterpart.
                }
            }
            return null;
        }
	}
}
