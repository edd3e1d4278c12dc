/*
 * Gives typed access to one conduit element's
 * ConduitPhysical_SingleNType_ConduitPhysical_ManningsN value. AssignFields looks up the field
 * once by name under the "Physical" key, and the property reads or writes it at this object's Id
 * as a double.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitPhysical_RoughnessTypeObject_ConduitPhysical_SingleNType : ConduitPhysical_RoughnessTypeObject 
	{
		private IEditField conduitphysical_singlentype_conduitphysical_manningsnfield = null;

		public ConduitPhysical_RoughnessTypeObject_ConduitPhysical_SingleNType(IDomainElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		public double ConduitPhysical_SingleNType_ConduitPhysical_ManningsN
		{
			get
			{
				// Unboxes to double, so a null or otherwise-typed stored value throws here.
				return (double)(conduitphysical_singlentype_conduitphysical_manningsnfield.GetValue(Id));
			}

			set
			{
				conduitphysical_singlentype_conduitphysical_manningsnfield.SetValue(Id, value);
			}
		}

		protected override void AssignFields()
		{
			this.conduitphysical_singlentype_conduitphysical_manningsnfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("ConduitPhysical_SingleNType_ConduitPhysical_ManningsN", "Physical");
		}
	}
}
