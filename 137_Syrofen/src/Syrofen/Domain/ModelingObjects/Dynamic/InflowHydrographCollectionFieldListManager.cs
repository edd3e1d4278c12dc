/*
 * Manages the rows of an inflow hydrograph list, optionally limited to one hydrograph index. With
 * a real item ID, the constructor filters rows on InflowHydrographList_HydrographIndex, and Add
 * stamps each new row with that index so it stays in the filtered set. With UnassignedItemID, no
 * filter is applied, and the index column is served by InflowHydrographListHydrographIndexField
 * instead.
 */
using System;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;



namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class InflowHydrographCollectionFieldListManager : DomainElementCollectionFieldListManager, IInflowHydrographListCollectionFieldListManager
	{
		#region Constructors

		/// <summary>
		/// The base receives NullFilterID in place of the unassigned marker; for example, itemID 3
		/// is passed on as 3 and then filtered on below.
		/// </summary>
		public InflowHydrographCollectionFieldListManager(IDomainDataSet domainDataSet, IFieldType collectionFieldType, DataTable dataTable, IDomainElementFieldTypeDataBroker attributeTypeDataBroker, IAlternativeType alternativeType,int elementID,int itemID) : base(domainDataSet, collectionFieldType, dataTable, attributeTypeDataBroker, alternativeType, itemID==UnassignedItemID ? NullFilterID : itemID)
		{
			m_intElementID = elementID;
			m_intItemID = itemID;
			if(ItemID != UnassignedItemID)
			{
				IField field = Field("InflowHydrographList_HydrographIndex");
				FilterContextCollection filterContexts = new FilterContextCollection();
				filterContexts.Add(field, ComparisonOperator.EqualTo, itemID);

				SelectElementIDs(new SortContextCollection(), filterContexts);
			
			}
		}

		#endregion

		#region Public Methods



		public override int Add()
		{
			// Without this stamp, a row added under item 3 would not carry the index 3 that the
			// constructor's filter selects on.
			int id = base.Add();
			if(ItemID != UnassignedItemID)
			{
				IField field = Field("InflowHydrographList_HydrographIndex");
				((IEditField)field).SetValue(id, ItemID);
			}
			return id;
		}


		#endregion

		#region Protected Methods

		protected override IField NewField(IFieldType fieldType)
		{
			// Only unassigned managers swap in the special index field; scoped managers keep the
			// base field.
			if(ItemID == UnassignedItemID && ((IElementType)fieldType).Name == "InflowHydrographList_HydrographIndex")
			{
				return new InflowHydrographListHydrographIndexField(DomainDataSet, fieldType, DataColumn(fieldType), DataView, this);
			}
			else
			{
				return base.NewField(fieldType);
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
		}
		private int ElementID
		{
			get
			{
				return m_intElementID;
			}
		}
		/// <summary>
		/// Any item ID equal to int.MinValue is treated as unassigned by the checks in this class.
		/// </summary>
		static public int UnassignedItemID = int.MinValue;

		private int m_intItemID;
		private int m_intElementID;

		#endregion
	}

	public class InflowHydrographListHydrographIndexField : CollectionFieldBase
	{
		#region Constructors

		internal InflowHydrographListHydrographIndexField(IDomainDataSet domainDataSet, IFieldType fieldType, DataColumn dataColumn, DataView mainDataView, ICollectionFieldListManager collectionFieldListManager) : base(domainDataSet, fieldType, dataColumn, mainDataView, collectionFieldListManager)
		{
		}

		#endregion
		#region Public Methods

		/// <summary>
		/// After the base store, this finds the backing DataRow through the key in column 0 of the
		/// view row at index. It then writes the same value into that row's RecordID column.
		/// Rows.Find needs the table to have a primary key.
		/// </summary>
		public override void SetValue(int index, Object value)
		{
			base.SetValue(index, value);

			int recordID = (int) MainDataView[index][0];
			DataRow row = DataColumn.Table.Rows.Find(recordID);
			row["RecordID"] = value;
		}

		#endregion
	}
}
