
/*
 * Exposes three double values of the bank-channel roughness option for one catalog pipe.
 * AssignFields resolves the three support element fields by name from the manager once. After
 * that, each property is a direct get or set on a cached field, keyed by this object's Id. Reading
 * or writing a property changes the manager's stored data and not a local copy.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogPipe_RoughnessTypeObject_CatalogPipe_BankChannelType : CatalogPipe_RoughnessTypeObject
	{
		#region Constructors

		public CatalogPipe_RoughnessTypeObject_CatalogPipe_BankChannelType(ISupportElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
		{
			AssignFields();
		}

		#endregion

		#region Properties

		/// <summary>
		/// The getter unboxes to double, so the field must hold a boxed double for this Id; a null
		/// or a boxed int throws InvalidCastException.
		/// </summary>
		public double CatalogPipe_BankChannelType_CatalogPipe_ChanMannsN
		{
			get
			{
				return (double)catalogpipe_bankchanneltype_catalogpipe_chanmannsnfield.GetValue(Id);
			}
			set
			{
				catalogpipe_bankchanneltype_catalogpipe_chanmannsnfield.SetValue(Id,value);
			}
		}

		public double CatalogPipe_BankChannelType_CatalogPipe_LeftMannN
		{
			get
			{
				return (double)catalogpipe_bankchanneltype_catalogpipe_leftmannnfield.GetValue(Id);
			}
			set
			{
				catalogpipe_bankchanneltype_catalogpipe_leftmannnfield.SetValue(Id,value);
			}
		}

		public double CatalogPipe_BankChannelType_CatalogPipe_RightMannN
		{
			get
			{
				return (double)catalogpipe_bankchanneltype_catalogpipe_rightmannnfield.GetValue(Id);
			}
			set
			{
				catalogpipe_bankchanneltype_catalogpipe_rightmannnfield.SetValue(Id,value);
			}
		}
		#endregion

		#region Methods


		/// <summary>
		/// The name strings must match the manager's field names. The IEditField cast throws if a
		/// returned field is not editable, which would stop construction.
		/// </summary>
		protected override void AssignFields()
		{
			catalogpipe_bankchanneltype_catalogpipe_leftmannnfield = (Syrofen.Support.Support.IEditField) ((Syrofen.Domain.ISupportElementManager)Manager).SupportElementField("CatalogPipe_BankChannelType_CatalogPipe_LeftMannN");
			catalogpipe_bankchanneltype_catalogpipe_rightmannnfield = (Syrofen.Support.Support.IEditField) ((Syrofen.Domain.ISupportElementManager)Manager).SupportElementField("CatalogPipe_BankChannelType_CatalogPipe_RightMannN");
			catalogpipe_bankchanneltype_catalogpipe_chanmannsnfield = (Syrofen.Support.Support.IEditField) ((Syrofen.Domain.ISupportElementManager)Manager).SupportElementField("CatalogPipe_BankChannelType_CatalogPipe_ChanMannsN");
		} 
		#endregion

		/// <summary>
		/// Stays null until AssignFields runs during construction; a property read before that
		/// would fail.
		/// </summary>
		private Syrofen.Support.Support.IEditField catalogpipe_bankchanneltype_catalogpipe_chanmannsnfield = null;
		private Syrofen.Support.Support.IEditField catalogpipe_bankchanneltype_catalogpipe_leftmannnfield = null;
		private Syrofen.Support.Support.IEditField catalogpipe_bankchanneltype_catalogpipe_rightmannnfield = null;

	}
}
