/*
 * EggPipeType shape variant with no fields of its own; it holds only the base class's Id, manager
 * and member.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitShapeObject_EggPipeType : CatalogConduitShapeObject
	{
		public CatalogConduitShapeObject_EggPipeType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		}
	}
}
