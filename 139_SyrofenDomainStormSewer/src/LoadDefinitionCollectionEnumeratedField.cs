/*
 * Stores a load definition on a collection row, then keeps that row's sanitary hydrograph index in
 * step with it. A sanitary-hydrograph row with no positive index yet gets the next item ID from
 * the list manager. Any other definition gets -1. An index that is already a positive int is never
 * overwritten, whatever the new definition is.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using System.Data;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// sets the load definition specific values based on the load definition such as 
    /// hydrograph index
    /// </summary>
    public class LoadDefinitionCollectionEnumeratedField : GenericCollectionEnumeratedField
    {
        /// <summary>
        /// Cached edit field for the sanitary hydrograph index column. ItemIDField fills it on
        /// first use.
        /// </summary>
        private IEditField m_fieldItemID;

        public LoadDefinitionCollectionEnumeratedField(IDomainDataSet domainDataSet, IFieldType fieldType, DataColumn dataColumn, DataView mainDataView, ICollectionFieldListManager collectionFieldListManager)
            : base(domainDataSet, fieldType, dataColumn, mainDataView, collectionFieldListManager) { }


        public override void SetValue(int elementID, object value)
        {
            // The base stores the new definition first, so the index logic below runs only after
            // the value is in place.
            base.SetValue(elementID, value);

            object idAttributeLoadDefinitionID = ItemIDField.GetValue(elementID);
            // A positive int means an index was already assigned, and returning keeps it stable.
            // Example: an index of 2 stays 2 even when the new value is not a sanitary hydrograph.
            // A null or non-int index falls through to be assigned.
            if (idAttributeLoadDefinitionID is int && (int)idAttributeLoadDefinitionID > 0)
                return;

            // A null value fails this unboxing cast.
            LoadDefinitionEnum loadDefinition = (LoadDefinitionEnum)value;
            if (loadDefinition == LoadDefinitionEnum.SanitaryHydrographType)
                ItemIDField.SetValue(elementID, SanitaryLoadsCollectionFieldListManager.NextItemID());
            else
                ItemIDField.SetValue(elementID, -1);
        }

        private IEditField ItemIDField
        {
            get
            {
                if (m_fieldItemID == null)
                    m_fieldItemID = (IEditField)CollectionFieldListManager.Field("SanitaryHydrographType_HydrographIndex");
                return m_fieldItemID;
            }
        }

        /// <summary>
        /// The cast succeeds only if the manager given to the constructor implements the sanitary
        /// loads interface. It is reached only when a new index is handed out.
        /// </summary>
        private ISanitaryLoadsCollectionFieldListManager SanitaryLoadsCollectionFieldListManager
        { get { return (ISanitaryLoadsCollectionFieldListManager)CollectionFieldListManager; } }
    }
}
