/*
 * Defines a conduit shape subtype with no fields of its own. Its constructor passes the manager,
 * member and id to the base and then runs an empty AssignFields.
 */
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitShapeObject_DummyConduitType : ConduitShapeObject
	{
		public ConduitShapeObject_DummyConduitType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		    
		}
	}
}
