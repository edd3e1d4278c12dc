using System.Data;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Summary description for InflowHydrographCollectionFieldListManager.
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

            : base(domainDataSet, collectionFieldType, dataTable, attributeTypeDataBroker, alternativeType, itemID)
        {
            m_intElementID = elementID;
            m_intItemID = itemID;

            // The filter is applied during construction, so from the start the manager exposes
            // only the rows for this hydrograph.
            FilterContextCollection inflowFilter = new FilterContextCollection();
            inflowFilter.Add(Field("InflowHydrographList_HydrographIndex"), ComparisonOperator.EqualTo, itemID);
            SelectElementIDs(new SortContextCollection(), inflowFilter);
        }

        #endregion //Constructors

        #region Overriden Methods

        /// <summary>
        /// A new row is stamped with ItemID, so it matches the constructor's filter and belongs to
        /// this hydrograph.
        /// </summary>
        public override int Add()
        {
            int elementID = base.Add();

            IEditField itemIDField = (IEditField)Field("InflowHydrographList_HydrographIndex");
            itemIDField.SetValue(elementID, ItemID);
            return elementID;
        } 
        #endregion //Overriden Methods

        private int m_intItemID;
        private int m_intElementID; 

        private int ItemID { get { return m_intItemID; } }
        private int ElementID { get { return m_intElementID; } }
    }
}
