/*
 * Variant object for the ConduitPhysical_HorizontalSegmentType roughness member. It adds no
 * fields, so AssignFields has nothing to resolve and all of its data comes through the base class.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitPhysical_RoughnessTypeObject_ConduitPhysical_HorizontalSegmentType : ConduitPhysical_RoughnessTypeObject
	{
		public ConduitPhysical_RoughnessTypeObject_ConduitPhysical_HorizontalSegmentType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			this.AssignFields();
		}
		
		protected override void AssignFields()
		{
		}
	}
}
