/*
 * Stores the inflow type of a row in an inflow list and keeps that row's
 * HydrographLoadType_HydrographIndex field consistent with it. Every SetValue both stores the
 * value and writes that index. It looks up the fields it needs by name on the owning field list
 * manager passed in at construction. GetEnumeratedMembers wraps each member of the field type in
 * an enumerated member object.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class InflowTypeCrossElementEnumeratedField : CrossElementFieldBase, IEnumeratedField
	{
		private ICrossElementFieldListManager m_xeflm;
		private IField m_fieldID;
		private IField m_fieldItemID;		
		
		public InflowTypeCrossElementEnumeratedField(IDomainDataSet domainDataSet, IFieldType collectionFieldType, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker, ICrossElementFieldListManager xeflm) : base(domainDataSet, collectionFieldType, crossElementFieldListManagerDataBroker)
		{
			m_xeflm = xeflm;
		}

		public override void SetValue(int elementID, object value)
		{
			base.SetValue(elementID, value);

			// A HydrographLoadType row gets its own ItemID as the index; any other type gets -1.
			// For example, a row whose ItemID is 17 gets 17, and switching it to another type sets
			// -1.
			if ((InflowTypeEnum)value == InflowTypeEnum.HydrographLoadType)
				this.SetItemID(elementID);
			else				
				this.SetItemID(elementID, -1);
		}
	
		public IEnumeratedMember[] GetEnumeratedMembers()
		{
			IEnumeratedTypeMember[] memberTypes =  FieldType.GetEnumeratedTypeMembers();
			IEnumeratedMember[] returnValues = new IEnumeratedMember[memberTypes.Length];

			for(int i =0; i < memberTypes.Length; i++)
			{
				// Each member is built with id 0 and with this field.
				returnValues[i] = new InflowTypeSupportElementEnumeratedMember(memberTypes[i], this, 0, this.DomainDataSet.FieldManager);
			}

			return returnValues;
		}

		public override object Clone()
		{
			// The copy keeps the same field list manager reference instead of getting a new one.
			return new InflowTypeCrossElementEnumeratedField(this.DomainDataSet, this.FieldType, this.CrossElementFieldListManagerDataBroker, this.CrossElementFieldListManager);
		}

		private void SetItemID(int index)
		{
			IField id = CrossElementFieldListManager.Field("ItemID");
			this.SetItemID(index, (int)id.GetValue(index));
		}

		private void SetItemID(int index, int value)
		{
			IField itemID = CrossElementFieldListManager.Field("HydrographLoadType_HydrographIndex");
			((IEditField) itemID).SetValue(index, value);
		}

		private ICrossElementFieldListManager CrossElementFieldListManager
		{
			get
			{
				return m_xeflm;
			}
		}

		private IField IDField
		{
			get
			{
				if (m_fieldID == null)
					m_fieldID = CrossElementFieldListManager.Field("ElementID");
				return m_fieldID;
			}
		}

		private IField ItemID
		{
			get
			{
				if (m_fieldItemID == null)
					m_fieldItemID = CrossElementFieldListManager.Field("HydrographLoadType_HydrographIndex");
				return m_fieldItemID;
			}
		}
	}
}
