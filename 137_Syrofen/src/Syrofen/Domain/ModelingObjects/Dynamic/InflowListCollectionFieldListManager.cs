/*
 * Manages an inflow collection list and hands out sequential hydrograph indexes. The constructor
 * seeds a counter from values already in the HydrographLoadType_HydrographIndex field, and
 * NextItemID advances and returns that counter. NewField substitutes
 * InflowTypeCollectionEnumeratedField for the InflowType column, so setting an inflow type can
 * draw an index from here.
 */
using Syrofen.Support.Support;
using System.Data;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class InflowListCollectionFieldListManager : DomainElementCollectionFieldListManager, IInflowListCollectionFieldListManager
	{

		#region Constructor

        public InflowListCollectionFieldListManager(IDomainDataSet domainDataSet, IFieldType collectionFieldType, DataTable dataTable, IDomainElementFieldTypeDataBroker attributeTypeDataBroker, IAlternativeType alternativeType)
            : base(domainDataSet, collectionFieldType, dataTable, attributeTypeDataBroker, alternativeType)
		{
			// Seeding needs the fields the base constructor set up, so it runs only after base has
			// finished.
			ComputeNextItemID();
		}

		#endregion

		#region Implementation

		public int NextItemID()
		{
			// Pre-increments, so after seeding with 5 the first call returns 6 and the next
			// returns 7.
			ItemID ++;

			return ItemID;
		}

		protected override IField NewField(IFieldType attributeType)
		{
			// Only the InflowType column gets the special field; every other name falls through to
			// the base factory.
			switch (attributeType.Name)
			{
				case "InflowType":
					return new InflowTypeCollectionEnumeratedField(DomainDataSet, attributeType, DataColumn(attributeType), DataView, this);
			}

			return base.NewField(attributeType);
		}

		private void ComputeNextItemID()
		{
			//Need to get all HydrographIDs so the next id increments
			IDomainField hydrographIndexField = (IDomainField)Field("HydrographLoadType_HydrographIndex");
			int[] uniqueValues = null;
			
			try
			{
				uniqueValues = (int[])hydrographIndexField.GetUniqueValues();

				// Takes the last element of the returned array as the seed; an empty array starts
				// the counter at 0.
				if (uniqueValues.Length > 0)
				    ItemID = uniqueValues[uniqueValues.Length - 1];
				else
					ItemID = 0;
			}
			catch
			{
				// Any failure, such as a null result or a result that is not an int[], also starts
				// the counter at 0, so the first index issued is 1.
				ItemID = 0;
			}
		}

		#endregion


		#region Private Properties

        private int ItemID
		{
			get
			{
                return m_intItemID;
			}
			set
			{
                m_intItemID = value;
			}
		}



		#endregion


		#region Fields

        #region Private Fields

        private int m_intItemID;

        #endregion
		#endregion Fields
	}
}
