/*
 * Exposes the ChannelManningsN, LeftManningsN and RightManningsN values of the bank channel type
 * as doubles. Each is read and written through a field resolved from the manager by key and
 * indexed by this object's Id.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitRoughnessTypeObject_BankChannelType : CatalogConduitRoughnessTypeObject
	{
		IEditField bankchanneltype_channelmanningsnfield;
		IEditField bankchanneltype_leftmanningsnfield;
		IEditField bankchanneltype_rightmanningsnfield;

		public CatalogConduitRoughnessTypeObject_BankChannelType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			// AssignFields already ran from the base constructor, so this second call fetches the
			// same three fields again.
			AssignFields();
		}

		public double BankChannelType_ChannelManningsN
		{
			get
			{
				// The value is cast to double; the getter depends on AssignFields having set the
				// field first.
				return (double)bankchanneltype_channelmanningsnfield.GetValue(Id);
			}
			set
			{
				bankchanneltype_channelmanningsnfield.SetValue(Id, value);
			}
		}

		public double BankChannelType_LeftManningsN
		{
			get
			{
				return (double)bankchanneltype_leftmanningsnfield.GetValue(Id);
			}
			set
			{
				bankchanneltype_leftmanningsnfield.SetValue(Id, value);
			}
		}

		public double BankChannelType_RightManningsN
		{
			get
			{
				return (double)bankchanneltype_rightmanningsnfield.GetValue(Id);
			}
			set
			{
				bankchanneltype_rightmanningsnfield.SetValue(Id, value);
			}
		}

		protected override void AssignFields()
		{
			// The cast to ISupportElementManager holds because this class's constructor accepts
			// only that type as manager.
			bankchanneltype_leftmanningsnfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("BankChannelType_LeftManningsN");
			bankchanneltype_channelmanningsnfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("BankChannelType_ChannelManningsN");
			bankchanneltype_rightmanningsnfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("BankChannelType_RightManningsN");
		}
	}
}
