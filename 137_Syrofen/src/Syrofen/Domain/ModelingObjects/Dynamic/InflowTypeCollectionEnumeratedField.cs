/*
 * Sets an inflow item's type and keeps its hydrograph index in step. After storing the type,
 * SetValue checks the item's HydrographLoadType_HydrographIndex. An existing positive index is
 * kept; otherwise a hydrograph load type gets a fresh index from the owning list manager, and any
 * other type gets -1.
 */
using System.Data;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class InflowTypeCollectionEnumeratedField : GenericCollectionEnumeratedField
	{
		#region Constructors

        public InflowTypeCollectionEnumeratedField(IDomainDataSet domainDataSet, IFieldType fieldType, DataColumn dataColumn, DataView mainDataView, ICollectionFieldListManager collectionFieldListManager)
            : base(domainDataSet, fieldType, dataColumn, mainDataView, collectionFieldListManager) { }

		#endregion

        public override void SetValue(int elementID, object value)
        {
            // The type is stored first, so it is already written even if the index handling below
            // throws.
            base.SetValue(elementID, value);

            object oldItemID = ItemIDField.GetValue(elementID);

            // Only a positive int counts, so 0 or -1 is replaced: an item switched from another
            // type (index -1) to hydrograph gets a new index, while one holding index 3 keeps 3
            // even after becoming another type.
            bool alreadyHasID = oldItemID is int && (int)oldItemID > 0;

            if (alreadyHasID)
            {
                return;
            }

            // Unboxes value as InflowTypeEnum; a null value would throw here after base.SetValue
            // has stored it.
            if ((InflowTypeEnum)value == InflowTypeEnum.HydrographLoadType)
            {
                ItemIDField.SetValue(elementID, InflowListCollectionFieldListManager.NextItemID());
            }
            else
            {
                ItemIDField.SetValue(elementID, -1);
            }
        }

        /// <summary>
        /// Resolved on first use and cached for later calls.
        /// </summary>
        private IEditField ItemIDField
        {
            get
            {
                if (m_fieldItemID == null)
                { 
                    m_fieldItemID = (IEditField)CollectionFieldListManager.Field("HydrographLoadType_HydrographIndex"); 
                }

                return m_fieldItemID;
            }
        }

        private IInflowListCollectionFieldListManager InflowListCollectionFieldListManager
        {
            get
            {
                // Assumes the owning list manager implements
                // IInflowListCollectionFieldListManager; otherwise the cast throws.
                return (IInflowListCollectionFieldListManager)CollectionFieldListManager;
            }
        }

        #region Fields
        private IEditField m_fieldItemID;
        #endregion Fields
	}
}
