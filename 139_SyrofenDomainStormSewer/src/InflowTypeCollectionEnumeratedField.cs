/*
 * Stores an inflow type on a collection row, then keeps that row's hydrograph index in step with
 * it. A hydrograph-load row with no positive index yet gets the next item ID from the list
 * manager. Any other type gets -1. An index that is already a positive int is never overwritten,
 * whatever the new type is.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using System.Data;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// sets the inflow type specific values based on the inflow type such as 
    /// hydrograph index
    /// </summary>
    public class InflowTypeCollectionEnumeratedField : GenericCollectionEnumeratedField
    {
        /// <summary>
        /// Cached edit field for the hydrograph index column. ItemIDField fills it on first use.
        /// </summary>
        private IEditField m_fieldItemID;

        public InflowTypeCollectionEnumeratedField(IDomainDataSet domainDataSet, IFieldType fieldType, DataColumn dataColumn, DataView mainDataView, ICollectionFieldListManager collectionFieldListManager)
            : base(domainDataSet, fieldType, dataColumn, mainDataView, collectionFieldListManager) { }


        public override void SetValue(int elementID, object value)
        {
            // The base stores the new type first, so the index logic below runs only after the
            // value is in place.
            base.SetValue(elementID, value);

            object idAttributeInflowTypeID = ItemIDField.GetValue(elementID);
            // A positive int means an index was already assigned, and returning keeps it stable.
            // Example: an index of 3 stays 3 even when the new value is not a hydrograph load. A
            // null or non-int index falls through to be assigned.
            if (idAttributeInflowTypeID is int && (int)idAttributeInflowTypeID > 0)
                return;

            // A null value fails this unboxing cast.
            InflowTypeEnum inflowType = (InflowTypeEnum)value;
            if (inflowType == InflowTypeEnum.HydrographLoadType)
                ItemIDField.SetValue(elementID, InflowListCollectionFieldListManager.NextItemID());
            else
                ItemIDField.SetValue(elementID, -1);
        }

        private IEditField ItemIDField
        {
            get
            {
                if (m_fieldItemID == null)
                    m_fieldItemID = (IEditField)CollectionFieldListManager.Field("HydrographLoadType_HydrographIndex");
                return m_fieldItemID;
            }
        }

        /// <summary>
        /// The cast succeeds only if the manager given to the constructor implements the inflow
        /// list interface. It is reached only when a new hydrograph index is handed out.
        /// </summary>
        private IInflowListCollectionFieldListManager InflowListCollectionFieldListManager
        { get { return (IInflowListCollectionFieldListManager)CollectionFieldListManager; } }
    }
}
