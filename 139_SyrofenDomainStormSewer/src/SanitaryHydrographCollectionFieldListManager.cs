using System.Data;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// List view limited to rows whose SanitaryHydIndex equals the item ID (the base's own filter is
    /// on the element column, so it is given none).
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
            : base(domainDataSet, collectionFieldType, dataTable,attributeTypeDataBroker, alternativeType, NullFilterID)
        {
            m_intElementID = elementID;
            m_intItemID = itemID;

            // The filter is applied once, at construction.
            DataView.RowFilter = "SanitaryInflowHydrographCurve_SanitaryHydIndex=" + itemID.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// New rows are stamped with the item ID before they are committed, so that they match the
        /// filter and stay in this view.
        /// </summary>
        public override int Add()
        {
            DataRowView row = DataView.AddNew();
            row["SanitaryInflowHydrographCurve_SanitaryHydIndex"] = ItemID;
            row.EndEdit();

            return Count - 1;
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
