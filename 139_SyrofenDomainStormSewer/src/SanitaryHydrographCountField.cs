/*
 * Read-only field that reports how many sanitary hydrograph rows one element has. It asks the
 * collection field passed to the constructor for its list and returns that list's Count.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using System.Data;

namespace Syrofen.Domain.StormSewer
{
    public class SanitaryHydrographCountField : DomainElementReadOnlyFieldBase
    {
        private int m_intElementID;
        private ISanitaryHydrographCollectionField m_collectionHydrograph;

        public SanitaryHydrographCountField(IDomainDataSet domainDataSet,
            IFieldType fieldType,
            IDomainElementType domainElementType,
            IAlternativeRecordDataBroker alternativeRecordDataBroker,
            int elementID,
            ISanitaryHydrographCollectionField hydrographCollectionField)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
            m_collectionHydrograph = hydrographCollectionField;
            m_intElementID = elementID;
        }

        /// <summary>
        /// Whatever elementID is passed, the count is for the element given at construction. The
        /// collection field's value must be a non-null ICollectionFieldListManager, or the cast or
        /// the Count access throws.
        /// </summary>
        public override object GetValue(int elementID)
        {
            return ((ICollectionFieldListManager)SanitaryHydrographCollectionField.GetValue(ElementID)).Count;
        }

        #region Private Properties

        int ElementID
        {
            get
            {
                return m_intElementID;
            }
        }

        ISanitaryHydrographCollectionField SanitaryHydrographCollectionField
        {
            get
            {
                return m_collectionHydrograph;
            }
        }

        #endregion
    }
}
