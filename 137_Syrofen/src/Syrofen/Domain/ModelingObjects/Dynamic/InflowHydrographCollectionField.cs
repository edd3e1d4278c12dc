/*
 * A domain element collection field whose list managers are inflow hydrograph list managers scoped
 * to the element and item IDs given at construction. The two IDs are kept here, not passed to the
 * base. NewCollectionFieldListManager passes them to every list manager it creates, so all of them
 * share that scope.
 */
using Syrofen.Domain.DataObjects;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Domain;

using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class InflowHydrographCollectionField : DomainElementCollectionFieldBase, IInflowHydrographListCollectionField
	{
		#region Constructors

		public InflowHydrographCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, int elementID, int itemID) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			m_intElementID = elementID;
			m_intItemID = itemID;
		}

		#endregion

		#region Methods

		public override void SetValue(int elementID, object value)
		{
			base.SetValue(elementID, value);
		}

	
		#endregion

		#region Properties

		#endregion

		#region Protected Methods

		protected override ICollectionFieldListManager NewCollectionFieldListManager(DataTable dataTable)
		{
			// FieldType must be an IDomainElementFieldType so that its AlternativeType can be
			// read. An item ID equal to
			// InflowHydrographCollectionFieldListManager.UnassignedItemID yields a manager with no
			// hydrograph filter.
			return new InflowHydrographCollectionFieldListManager(DomainDataSet, FieldType, dataTable, AlternativeRecordDataBroker.Connection.DomainElementFieldTypeDataBroker, ((IDomainElementFieldType)FieldType).AlternativeType, ElementID, ItemID);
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

		private int m_intElementID;
		private int m_intItemID;
		#endregion

	}
}
