/*
 * Manages the list of sanitary load items for a collection field, building a load definition field
 * for the LoadDefinition attribute and handing every other attribute to the base manager. On
 * construction it seeds an item id counter from the stored hydrograph indexes, and NextItemID then
 * advances that counter.
 */
using System.Data;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// SanitaryLoadsCollectionFieldListManager.
	/// </summary>
    public class SanitaryLoadsCollectionFieldListManager : DomainElementCollectionFieldListManager, 
        ISanitaryLoadsCollectionFieldListManager
	{
		#region Constructors.

		/// <summary>
		/// Initialize a new instance of SanitaryLoadsCollectionFieldListManager.
		/// </summary>
        /// <param name="domainDataSet"></param>
        /// <param name="collectionFieldType"></param>
        /// <param name="dataTable"></param>
        /// <param name="attributeTypeDataBroker"></param>
        /// <param name="alternativeType"></param>
        public SanitaryLoadsCollectionFieldListManager(IDomainDataSet domainDataSet,
            IFieldType collectionFieldType,
            DataTable dataTable,
            IDomainElementFieldTypeDataBroker attributeTypeDataBroker,
            IAlternativeType alternativeType)
            : base(domainDataSet, collectionFieldType, dataTable, attributeTypeDataBroker, 
        alternativeType)
		{
			// Runs after the base constructor has set up the fields, so the counter starts from
			// the stored hydrograph indexes.
			ComputeNextItemID();
		}
		#endregion

		#region Methods
        /// <summary>
        /// Get the next ItemID value for new items.
        /// </summary>
		public int NextItemID()
		{
			// Pre-increments the counter: if the last stored index was 5, successive calls return
			// 6, then 7.
			ItemID++;
			return ItemID;
		}
	
        /// <summary>
        /// Override to generate new field for Sanitary load types.
        /// </summary>
        protected override IField NewField(IFieldType attributeType)
        {
            string fieldType = ((IElementType)attributeType).Name;

            switch (fieldType)
            {
                // Only the attribute named LoadDefinition gets the enumerated load definition
                // field, bound to this manager's column and view.
                case "LoadDefinition":
                    return new LoadDefinitionCollectionEnumeratedField(DomainDataSet, attributeType,
                        DataColumn(attributeType), DataView, this);
                default:
                    return base.NewField(attributeType);
            }
        }

		private void ComputeNextItemID()
		{
			// The last element of the unique index values becomes the counter's start; an empty
			// result or any exception, such as a failed cast, leaves it at 0, so the first new
			// item gets 1.
			IDomainField hydrographIDField = (IDomainField)Field( "SanitaryHydrographType_HydrographIndex" );
			int[] hydrographIDs = null;
			try
			{
				hydrographIDs = (int[])(hydrographIDField.GetUniqueValues());
				if (hydrographIDs.Length > 0)
					ItemID = hydrographIDs[hydrographIDs.Length - 1];
				else
					ItemID = 0;
			}
			catch
			{
				ItemID = 0;
			}
		}
		#endregion

		#region Properties
		private int ItemID
		{
			get{return m_intItemID;}
			set{m_intItemID = value;}
		}

		private int m_intItemID;
		#endregion
	}
}
