/*
 * Exposes three channel values of a bank-channel roughness variant as double properties.
 * AssignFields looks up one edit field per value from the domain element manager, by name with
 * "Physical" as the second argument, and each getter and setter reads or writes that field for
 * this object's Id, so the object holds no values itself.
 */
using System.Data;
using System.Data.OleDb;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitPhysical_RoughnessTypeObject_ConduitPhysical_BankChannelType : ConduitPhysical_RoughnessTypeObject
	{
		private IEditField conduitphysical_bankchanneltype_conduitphysical_chanmannsnfield = null;
		private IEditField conduitphysical_bankchanneltype_conduitphysical_leftmannnfield = null;
		private IEditField conduitphysical_bankchanneltype_conduitphysical_rightmannnfield = null;
		public ConduitPhysical_RoughnessTypeObject_ConduitPhysical_BankChannelType(IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id) : base(manager, member, id)
		{
			// C# runs this class's null field initializers before the base constructor, so the
			// fields bound by the base constructor's call to the override are kept; this call
			// repeats the three lookups.
			AssignFields();
		}

        public double ConduitPhysical_BankChannelType_ConduitPhysical_ChanMannsN
		{
			get
			{
				// Unboxing to double throws if the field returns null or a boxed value of another
				// type.
				return (double)conduitphysical_bankchanneltype_conduitphysical_chanmannsnfield.GetValue(Id);
			}
			set
			{
				conduitphysical_bankchanneltype_conduitphysical_chanmannsnfield.SetValue(Id, value);
			}
		}
        public double ConduitPhysical_BankChannelType_ConduitPhysical_LeftMannN
		{
			get
			{
				return (double)conduitphysical_bankchanneltype_conduitphysical_leftmannnfield.GetValue(Id);
			}
			set
			{
				conduitphysical_bankchanneltype_conduitphysical_leftmannnfield.SetValue(Id, value);
			}
		}
        public double ConduitPhysical_BankChannelType_ConduitPhysical_RightMannN
		{
			get
			{
				return (double)conduitphysical_bankchanneltype_conduitphysical_rightmannnfield.GetValue(Id);
			}
			set
			{
				conduitphysical_bankchanneltype_conduitphysical_rightmannnfield.SetValue(Id, value);
			}
		}

        /// <summary>
        /// Manager must be an IDomainElementManager and each returned field an IEditField, else a
        /// cast throws InvalidCastException; lookup order has no effect since each result goes to
        /// its own field.
        /// </summary>
        protected override void AssignFields()
		{
			conduitphysical_bankchanneltype_conduitphysical_leftmannnfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("ConduitPhysical_BankChannelType_ConduitPhysical_LeftMannN", "Physical");
			conduitphysical_bankchanneltype_conduitphysical_rightmannnfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("ConduitPhysical_BankChannelType_ConduitPhysical_RightMannN", "Physical");
			conduitphysical_bankchanneltype_conduitphysical_chanmannsnfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("ConduitPhysical_BankChannelType_ConduitPhysical_ChanMannsN", "Physical");
		}
	}
}
