/*
 * Sanitary hydrograph count field that also satisfies IAlternativeField by adding an
 * ActiveAlternativeID property backed by a plain int. The count itself still comes from
 * SanitaryHydrographCountField, which reads the collection field passed in.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    public class SanitaryHydrographAlternativeCountField : SanitaryHydrographCountField, IAlternativeField
    {
        /// <summary>
        /// Holds 0 until assigned; the count doesn't depend on it, because the base GetValue never
        /// reads it.
        /// </summary>
        private int m_intActiveAlternativeID;

        public SanitaryHydrographAlternativeCountField(
            IDomainDataSet domainDataSet,
            IFieldType fieldType,
            IDomainElementType domainElementType,
            IAlternativeRecordDataBroker alternativeRecordDataBroker,
            int elementID,
            ISanitaryHydrographCollectionField hydrographCollectionField)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, elementID, hydrographCollectionField)
        {
        }

        #region IAlternativeField Members

        public int ActiveAlternativeID
        {
            get
            {
                return m_intActiveAlternativeID;
            }
            set
            {
                m_intActiveAlternativeID = value;
            }
        }

        #endregion
    }
}
