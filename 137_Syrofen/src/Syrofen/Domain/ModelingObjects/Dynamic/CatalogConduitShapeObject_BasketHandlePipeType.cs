/*
 * BasketHandlePipeType shape object that adds no fields, leaving only the base class's Id, manager
 * and member.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitShapeObject_BasketHandlePipeType : CatalogConduitShapeObject
	{
		public CatalogConduitShapeObject_BasketHandlePipeType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		}
	}
}
