/*
 * Manages the rows of an inflow list and keeps their hydrograph data in step with them. Both
 * Delete overloads first clear the hydrograph list of each affected row whose InflowType is
 * HydrographLoadType, and only then let the base class remove the rows. FieldType and NewField
 * swap in custom field classes for enumerated fields and for the hydrograph list and its count.
 * These are wired to the ElementID, ItemID and HydrographLoadType_HydrographIndex fields and to
 * the element type id given at construction.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class InflowListCrossElementFieldListManager : GenericAlternativeCrossElementFieldListManager
	{
		/// <summary>
		/// Element type id passed on to the hydrograph collection and count fields that NewField
		/// builds.
		/// </summary>
		private int m_intElementTypeID;

		public InflowListCrossElementFieldListManager(IDomainDataSet domainDataSet, IFieldType collectionFieldType, IFieldType hmIDFieldType, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker, int elementTypeID) : base(domainDataSet, collectionFieldType, hmIDFieldType, crossElementFieldListManagerDataBroker)
		{
			m_intElementTypeID = elementTypeID;
		}

		public override void Delete(int index) 
		{
			// Runs before base.Delete so that the row's InflowType and hydrograph list can still
			// be read.
			DeleteHydrographFor(index);
			base.Delete(index);
		}

		public override void Delete(HmIDCollection indices)
		{
			for(int count = 0; count < indices.Count; count++)
				DeleteHydrographFor(indices[count]);
			base.Delete(indices);
		}

		/// <summary>
		/// Only HydrographLoadType rows own a hydrograph list. Entries are deleted from the last
		/// index down to 0, so removing one never shifts the index of an entry still to be removed;
		/// for a list of 3 the order is 2, 1, 0. The emptied list is then written back to the row.
		/// </summary>
		protected void DeleteHydrographFor(int index)
		{
			IField inflowtypeField = this.Field("InflowType");

			if((InflowTypeEnum)inflowtypeField.GetValue(index) == InflowTypeEnum.HydrographLoadType)
			{
				IEditField inflowHydrographListField = (IEditField)this.Field("InflowHydrographList");
				ICollectionFieldListManager inflowHydrographList = (ICollectionFieldListManager)inflowHydrographListField.GetValue(index);
				for(int j = inflowHydrographList.Count - 1; j >= 0; j--)
					inflowHydrographList.Delete(j);

				inflowHydrographListField.SetValue(index, inflowHydrographList);
			}
		}

		protected override IFieldType FieldType(string name)
		{
			switch(name)
			{
				case "InflowHydrographList": return new InflowHydrographListCrossElementFieldType("InflowHydrographList", FieldDataType.HmIDCollection);
				case "InflowHydrographListCount": return new InflowHydrographListCrossElementFieldType("InflowHydrographListCount", FieldDataType.Integer);
				default: return base.FieldType(name);
			}
		}

		protected override IField NewField(IFieldType fieldType)
		{
			switch (fieldType.FieldDataType())
			{
				case FieldDataType.Enumerated: return new InflowTypeCrossElementEnumeratedField(this.DomainDataSet, fieldType, CrossElementFieldListManagerDataBroker, this);
				case FieldDataType.HmIDCollection: 
					{
						IField elementID = this.Field("ElementID");
						IField itemID = this.Field("ItemID");
						IField indexField = this.Field("HydrographLoadType_HydrographIndex");			

						return new InflowHydrographCrossElementCollectionField(this.DomainDataSet, elementID, itemID, indexField, ElementTypeID);
					}
				case FieldDataType.Integer:
					{
						if(fieldType.Name == "InflowHydrographListCount")
						{
							IField elementID = this.Field("ElementID");
							IField itemID = this.Field("ItemID");
							IField indexField = this.Field("HydrographLoadType_HydrographIndex");

							return new InflowHydrographCrossElementCountField(this.DomainDataSet, elementID, itemID, indexField, ElementTypeID);
						}
						else
							return base.NewField(fieldType);
					}
				default: return base.NewField(fieldType);
			}
		}

		private int ElementTypeID
		{
			get
			{
				return m_intElementTypeID;
			}
		}
	}
}
