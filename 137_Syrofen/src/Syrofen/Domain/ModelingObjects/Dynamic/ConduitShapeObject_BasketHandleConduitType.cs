/*
 * A conduit shape variant with no fields of its own: the constructor's AssignFields call resolves
 * nothing, and all behaviour comes from ConduitShapeObject.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;



namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitShapeObject_BasketHandleConduitType : ConduitShapeObject 
	{
		 

		public ConduitShapeObject_BasketHandleConduitType(IDomainElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		 

		protected override void AssignFields()
		{
		}
	}
}
