/*
 * CircularPipeType shape variant carrying only the inherited Id, manager and member; its
 * AssignFields override is empty.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitShapeObject_CircularPipeType : CatalogConduitShapeObject
	{
		public CatalogConduitShapeObject_CircularPipeType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		}
	}
}
