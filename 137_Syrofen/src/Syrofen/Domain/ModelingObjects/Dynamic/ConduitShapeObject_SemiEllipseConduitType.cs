/*
 * Semi-ellipse shape variant that binds no fields; its constructor just hands manager, member and
 * id to ConduitShapeObject.
 */
using System.Data.OleDb;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitShapeObject_SemiEllipseConduitType : ConduitShapeObject 
	{
		public ConduitShapeObject_SemiEllipseConduitType(IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

        protected override void AssignFields()
		{
		}
	}
}
