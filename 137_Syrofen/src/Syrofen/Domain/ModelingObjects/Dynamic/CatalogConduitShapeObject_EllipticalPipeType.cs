/*
 * EllipticalPipeType shape variant whose empty AssignFields leaves it with only the inherited Id,
 * manager and member.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitShapeObject_EllipticalPipeType : CatalogConduitShapeObject
	{
		public CatalogConduitShapeObject_EllipticalPipeType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		}
	}
}
