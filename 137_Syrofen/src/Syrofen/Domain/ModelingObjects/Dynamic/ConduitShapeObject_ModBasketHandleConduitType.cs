/*
 * Defines a conduit shape subtype that adds no fields. The constructor hands the manager, member
 * and id to the base class, and its AssignFields override does nothing.
 */
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitShapeObject_ModBasketHandleConduitType : ConduitShapeObject
	{
		public ConduitShapeObject_ModBasketHandleConduitType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		    
		}
	}
}
