/*
 * Cross-element list manager for inflow lists that adds two synthesized columns to its base:
 * InflowHydrographList and InflowHydrographListCount. FieldType gives those names lightweight
 * field types. NewField maps collection-typed and count-typed types to fields that resolve each
 * row's hydrograph list through the element type's inflow-list field. Deleting rows first empties
 * the hydrograph list of any row whose inflow type is HydrographLoadType, then lets the base
 * delete the rows.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Summary description for InflowListCrossElementFieldListManager.
	/// </summary>
	public class InflowListCrossElementFieldListManager : GenericAlternativeCrossElementFieldListManager
	{
		#region Private Data Members

		/// <summary>
		/// Element type passed to every synthesized hydrograph field, which uses it to find that
		/// type's inflow-list field.
		/// </summary>
		private int m_intElementTypeID;
		#endregion

		public InflowListCrossElementFieldListManager(IDomainDataSet domainDataSet, IFieldType collectionFieldType,
				IFieldType hmIDFieldType, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker,
				int elementTypeID) : 
			base(domainDataSet, collectionFieldType, hmIDFieldType, crossElementFieldListManagerDataBroker)
		{
			m_intElementTypeID = elementTypeID;
		}

		#region IListManager Onbservable Methods

		public override void Delete(int index)
		{
			// The hydrograph list is cleared before the base deletion, while the row's InflowType
			// and hydrograph list can still be read.
			DeleteHydrographFor(index);
			base.Delete (index);
		}

		public override void Delete(HmIDCollection indices)
		{
			// Each index is handled separately, in collection order, before the base removes them
			// all in one call.
			for (int i = 0; i < indices.Count; i ++)
			{
				DeleteHydrographFor(indices[i]);
			}
			base.Delete (indices);
		}

		/// <summary>
		/// Only rows whose InflowType is HydrographLoadType are touched. For those, every entry of
		/// the row's hydrograph list is deleted, and the emptied list is written back through the
		/// InflowHydrographList field so the change reaches the underlying hydrograph field.
		/// </summary>
		protected void DeleteHydrographFor(int index)
		{
			IField inflowTypeField = Field("InflowType");
			InflowTypeEnum inflowType = (InflowTypeEnum)inflowTypeField.GetValue(index);
			if (inflowType == InflowTypeEnum.HydrographLoadType)
			{
				IEditField inflowHydrographListField = (IEditField)Field("InflowHydrographList");
				ICollectionFieldListManager inflowHydrographList = (ICollectionFieldListManager)inflowHydrographListField.GetValue(index);
				// Counts down from Count - 1 to 0, so removing an entry never moves one that is
				// still to be visited.
				for (int hydrographIndex = inflowHydrographList.Count - 1; hydrographIndex >= 0; hydrographIndex--)
				{
					inflowHydrographList.Delete(hydrographIndex);
				}
				inflowHydrographListField.SetValue(index, inflowHydrographList);
			}
		}

		#endregion

		#region Protected/Overriden Methods

		/// <summary>
		/// These two names are not in the base field types; each gets a stub type whose data type
		/// steers NewField below.
		/// </summary>
		protected override IFieldType FieldType(string name)
		{
			switch(name)
			{
				case "InflowHydrographList":
					return new InflowHydrographListCrossElementFieldType(name, Syrofen.Support.Support.FieldDataType.Collection);
				case "InflowHydrographListCount":
					return new InflowHydrographListCrossElementFieldType(name, Syrofen.Support.Support.FieldDataType.Integer);				
				default:
					return base.FieldType (name);
			}
		}

		protected override IField NewField(IFieldType fieldType)
		{
			IField idField;
			IField itemIDField;
			IField hydrographIndexField;

			FieldDataType fieldDataType = fieldType.FieldDataType();
			switch (fieldDataType)
			{
				// Any collection-typed field type, not only InflowHydrographList, becomes a
				// hydrograph collection field wired to the ElementID, ItemID and
				// HydrographLoadType_HydrographIndex columns.
				case Syrofen.Support.Support.FieldDataType.Collection:
					idField = Field("ElementID");
					itemIDField = Field("ItemID");
					hydrographIndexField = Field("HydrographLoadType_HydrographIndex");
					return new InflowHydrographCrossElementCollectionField(DomainDataSet, idField, itemIDField,
						hydrographIndexField, ElementTypeID);
				case Syrofen.Support.Support.FieldDataType.Integer:
				{
					// Integer fields are matched by name, because ordinary integer columns must
					// still come from the base.
					string hydrographListCountName = fieldType.Name;
					if (hydrographListCountName == "InflowHydrographListCount")
					{
						idField = Field("ElementID");
						itemIDField = Field("ItemID");
						hydrographIndexField = Field("HydrographLoadType_HydrographIndex");
						return new InflowHydrographCrossElementCountField(DomainDataSet, idField, itemIDField,
							hydrographIndexField, ElementTypeID);
					}
					else
					{
						return base.NewField (fieldType);
					}
				}
				// Every enumerated field type on this list gets an inflow-type enumerated field
				// bound to this manager.
				case FieldDataType.Enumerated:
					return new InflowTypeCrossElementEnumeratedField(DomainDataSet, fieldType, CrossElementFieldListManagerDataBroker, this);
				default:
					return base.NewField (fieldType);
			}
		}
		#endregion
		#region Private Properties
		/// <summary>
		/// The ElementTypeID of the containing object.
		/// </summary>
		private int ElementTypeID
		{
			get { return m_intElementTypeID; }
		}

		#endregion
	}
}
