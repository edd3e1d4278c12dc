/*
 * List manager for an element's inflow list collection that also issues item IDs. On construction
 * it seeds an item counter from the HydrographLoadType_HydrographIndex column, and NextItemID
 * hands out increasing numbers after that. Field creation is overridden so that the InflowType
 * column gets an inflow-type enumerated field bound to this manager. Every other column falls back
 * to the base behaviour.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Summary description for InflowListCollectionFieldListManager.
	/// </summary>
	public class InflowListCollectionFieldListManager : DomainElementCollectionFieldListManager, IInflowListCollectionFieldListManager
	{
		#region Private Data Members
		/// <summary>
		/// m_intItemID
		/// </summary>
		private int m_intItemID;
		#endregion

		#region Constructors
		public InflowListCollectionFieldListManager(IDomainDataSet domainDataSet, IFieldType collectionFieldType,
			System.Data.DataTable dataTable, IDomainElementFieldTypeDataBroker attributeTypeDataBroker,
			IAlternativeType alternativeType) :
			base(domainDataSet, collectionFieldType, dataTable, attributeTypeDataBroker, alternativeType)
		{
			// Runs after the base constructor has set up the table and fields, since it reads the
			// hydrograph index column through Field.
			ComputeNextItemID();
		}
		#endregion
		#region Public Methods

		/// <summary>
		/// Pre-increments, so if the seed is 5 the first call returns 6 and the next 7; with an
		/// empty or unreadable column the first call returns 1.
		/// </summary>
		public int NextItemID()
		{
			ItemID++;
			return ItemID;
		}

		#endregion

		#region Protected/Overriden Methods
		protected override IField NewField(IFieldType attributeType)
		{
			string attributeTypeName = attributeType.Name;
			switch (attributeTypeName)
			{
				case "InflowType":
					// Passes the column, view and this manager to the enumerated field, giving it
					// access to the list it belongs to.
					return new InflowTypeCollectionEnumeratedField(DomainDataSet, attributeType, DataColumn(attributeType), DataView, this);
				default:
					return base.NewField (attributeType);
			}
		}
		#endregion

		#region Private Functions
		/// <summary>
		/// Seeds ItemID from the last entry of the column's unique values. For example, unique
		/// values {1, 2, 5} give ItemID 5, so the first issued ID is 6.
		/// </summary>
		private void ComputeNextItemID()
		{
			IDomainField hydrographIndexField = ((IDomainField)Field("HydrographLoadType_HydrographIndex"));
			int[] hydrographIndicies = null;
			try
			{
				//Since the ItemID are always sequential, we should be able to get the number from
				//the last ID from the unique item.
				hydrographIndicies = (int[])hydrographIndexField.GetUniqueValues();
				if (hydrographIndicies.Length > 0)
				{
					ItemID = hydrographIndicies[hydrographIndicies.Length-1];
				}
				else
				{
					ItemID = 0;
				}
			}
			catch
			{
				// Any failure while reading or casting the unique values leaves the counter at 0
				// instead of stopping construction.
				ItemID = 0;
			}
		}

		#endregion

		#region Private Properties
		/// <summary>
		/// property ItemID
		/// </summary>
		private int ItemID
		{
			get { return m_intItemID; }
			set	{ m_intItemID = value; }
		}

		#endregion
	}
}
