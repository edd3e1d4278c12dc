/*
 * Variant object for the CatenaryConduitType conduit shape. It resolves no extra fields, so only
 * members inherited from ConduitShapeObject carry data.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitShapeObject_CatenaryConduitType : ConduitShapeObject
	{
		public ConduitShapeObject_CatenaryConduitType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			this.AssignFields();
		}
		
		protected override void AssignFields()
		{
		}
	}
}
