using System.Data;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// List view limited to rows whose HydrographIndex equals the item ID (the base's own filter is on the
    /// element column, so it is given none).
    /// </summary>
    public class InflowHydrographCollectionFieldListManager : DomainElementCollectionFieldListManager, IInflowHydrographListCollectionFieldListManager
    {
        /// <summary>
        /// int.MinValue marks an item ID that has not been assigned.
        /// </summary>
        public static int UnassignedItemID = int.MinValue;

        #region Constructors

        public InflowHydrographCollectionFieldListManager(IDomainDataSet domainDataSet,
                                                          IFieldType collectionFieldType,
                                                          DataTable dataTable,
                                                          IDomainElementFieldTypeDataBroker attributeTypeDataBroker,
                                                          IAlternativeType alternativeType,
                                                          int elementID,
                                                          int itemID)

            : base(domainDataSet, collectionFieldType, dataTable, attributeTypeDataBroker, alternativeType, NullFilterID)
        {
            m_intElementID = elementID;
            m_intItemID = itemID;

            // The filter is applied during construction, so from the start the manager exposes
            // only the rows for this hydrograph.
            DataView.RowFilter = "InflowHydrographList_HydrographIndex=" + itemID.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion //Constructors

        #region Overriden Methods

        /// <summary>
        /// A new row is stamped with ItemID before it is committed, so it matches the constructor's filter,
        /// stays in this view and belongs to this hydrograph.
        /// </summary>
        public override int Add()
        {
            DataRowView row = DataView.AddNew();
            row["InflowHydrographList_HydrographIndex"] = ItemID;
            row.EndEdit();
            return Count - 1;
        } 
        #endregion //Overriden Methods

        private int m_intItemID;
        private int m_intElementID; 

        private int ItemID { get { return m_intItemID; } }
        private int ElementID { get { return m_intElementID; } }
    }
}
