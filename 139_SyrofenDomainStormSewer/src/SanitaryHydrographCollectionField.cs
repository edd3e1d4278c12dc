/*
 * Collection field for the sanitary hydrograph rows of one element and one hydrograph item, both
 * fixed at construction. GetValue and SetValue always address the stored element. Its list manager
 * is a SanitaryHydrographCollectionFieldListManager, which shows only rows whose SanitaryHydIndex
 * equals the item ID.
 */
using System.Data;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    public class SanitaryHydrographCollectionField : DomainElementCollectionFieldBase, ISanitaryHydrographCollectionField
    {
        private int m_intElementID;
        private int m_intItemID;

        public SanitaryHydrographCollectionField(
            IDomainDataSet domainDataSet,
            IFieldType fieldType,
            IDomainElementType domainElementType,
            IAlternativeRecordDataBroker alternativeRecordDataBroker,
            int elementID,
            int itemID)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
            m_intElementID = elementID;
            m_intItemID = itemID;
        }

        /// <summary>
        /// The elementID argument is ignored: each instance serves one element, so callers get the
        /// same list whatever ID they pass; SetValue does the same.
        /// </summary>
        public override object GetValue(int elementID)
        {
            return base.GetValue(ElementID);
        }

        public override void SetValue(int elementID, object value)
        {
            base.SetValue(ElementID, value);
        }

        /// <summary>
        /// Passes the broker connection's field type broker, the field type's alternative type, and
        /// this field's element and item IDs, so rows added through the manager are stamped with
        /// the item ID and stay visible.
        /// </summary>
        protected override ICollectionFieldListManager NewCollectionFieldListManager(DataTable dataTable)
        {
            return new SanitaryHydrographCollectionFieldListManager(
                DomainDataSet,
                FieldType,
                dataTable,
                AlternativeRecordDataBroker.Connection.DomainElementFieldTypeDataBroker,
                ((IDomainElementFieldType)FieldType).AlternativeType,
                ElementID,
                ItemID);
        }

        #region Private Properties

        int ItemID
        {
            get
            {
                return m_intItemID;
            }
        }

        int ElementID
        {
            get
            {
                return m_intElementID;
            }
        }

        #endregion
    }
}
