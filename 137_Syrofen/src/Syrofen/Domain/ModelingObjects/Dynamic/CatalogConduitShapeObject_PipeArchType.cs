/*
 * PipeArchType shape object with no properties; the PipeArchType_ fields are reached through the
 * element manager's properties, not through this object.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitShapeObject_PipeArchType : CatalogConduitShapeObject
	{
		public CatalogConduitShapeObject_PipeArchType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		}
	}
}
