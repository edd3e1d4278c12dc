/*
 * A conduit shape variant that adds nothing: AssignFields is empty, so every member is inherited
 * from ConduitShapeObject.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;



namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitShapeObject_BoxConduitType : ConduitShapeObject 
	{

		public ConduitShapeObject_BoxConduitType(IDomainElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		}
	}
}
