/*
 * Exposes the irregular channel shape's collection, its count and the left and right bank
 * stations. Each is backed by a field resolved from the manager and indexed by this object's Id.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitShapeObject_IrregularChannelType : CatalogConduitShapeObject
	{
		IEditField irregularchannelcollectionfield;
		IEditField irregularchanneltype_leftbankstationfield;
		IEditField irregularchanneltype_rightbankstationfield;
		/// <summary>
		/// Held as IField, so the count property has no setter.
		/// </summary>
		IField irregularchannelcollectioncountfield;


		public CatalogConduitShapeObject_IrregularChannelType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		public ICollectionFieldListManager IrregularChannelCollection
		{
			get
			{
				// The stored value is cast to ICollectionFieldListManager; the setter stores
				// whatever collection manager it is given at this Id.
				return (ICollectionFieldListManager)irregularchannelcollectionfield.GetValue(Id);
			}
			set
			{
				irregularchannelcollectionfield.SetValue(Id, value);
			}
		}

		public int IrregularChannelCollectionCount
		{
			get
			{
				// The count is read from its own field rather than taken from the collection, so
				// it is whatever that field stores for this Id.
				return (int)irregularchannelcollectioncountfield.GetValue(Id);
			}
		}

		public double IrregularChannelType_LeftBankStation
		{
			get
			{
				return (double)irregularchanneltype_leftbankstationfield.GetValue(Id);
			}
			set
			{
				irregularchanneltype_leftbankstationfield.SetValue(Id, value);
			}
		}

		public double IrregularChannelType_RightBankStation
		{
			get
			{
				return (double)irregularchanneltype_rightbankstationfield.GetValue(Id);
			}
			set
			{
				irregularchanneltype_rightbankstationfield.SetValue(Id, value);
			}
		}

		protected override void AssignFields()
		{
			irregularchanneltype_leftbankstationfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("IrregularChannelType_LeftBankStation");
			irregularchanneltype_rightbankstationfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("IrregularChannelType_RightBankStation");
			// Uses the same IrregularChannelCollection key as the element manager's
			// IrregularChannelCollectionField property.
			irregularchannelcollectionfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("IrregularChannelCollection");
			irregularchannelcollectioncountfield = ((ISupportElementManager)Manager).SupportElementField("IrregularChannelCollectionCount");
		}
	}
}
