/*
 * An ellipse conduit shape variant with no extra fields: AssignFields resolves nothing, leaving
 * everything to ConduitShapeObject.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;



namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitShapeObject_EllipseConduitType : ConduitShapeObject 
	{

		public ConduitShapeObject_EllipseConduitType(IDomainElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		}
	}
}
