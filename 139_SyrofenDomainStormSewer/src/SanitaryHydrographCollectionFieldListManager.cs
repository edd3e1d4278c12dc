using System.Data;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// List view limited to rows whose SanitaryHydIndex equals the item ID. The base is given the
    /// item ID where it expects an identifier.
    /// </summary>
    public class SanitaryHydrographCollectionFieldListManager : DomainElementCollectionFieldListManager, ISanitaryHydrographsCollectionFieldListManager
    {
        private int m_intItemID;
        private int m_intElementID;

        public SanitaryHydrographCollectionFieldListManager(
            IDomainDataSet domainDataSet,
            IFieldType collectionFieldType,
            DataTable dataTable,
            IDomainElementFieldTypeDataBroker attributeTypeDataBroker,
            IAlternativeType alternativeType,
            int elementID,
            int itemID)
            : base(domainDataSet, collectionFieldType, dataTable,attributeTypeDataBroker, alternativeType, itemID)
        {
            m_intElementID = elementID;
            m_intItemID = itemID;

            FilterContextCollection filterContexts = new FilterContextCollection();
            filterContexts.Add(Field("SanitaryInflowHydrographCurve_SanitaryHydIndex"), ComparisonOperator.EqualTo, itemID);

            // The filter is applied once, at construction.
            SelectElementIDs(new SortContextCollection(), filterContexts);
        }

        /// <summary>
        /// New rows are stamped with the item ID so that they match the filter and stay in this
        /// view.
        /// </summary>
        public override int Add()
        {
            int index = base.Add();
            IField f_sanitaryHydIndex = base.Field("SanitaryInflowHydrographCurve_SanitaryHydIndex");
            ((IEditField)f_sanitaryHydIndex).SetValue(index, ItemID);

            return index;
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
