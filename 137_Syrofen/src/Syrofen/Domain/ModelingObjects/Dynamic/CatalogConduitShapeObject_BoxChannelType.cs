/*
 * BoxChannelType shape object with no members beyond the inherited Id, manager and member, since
 * its AssignFields resolves nothing.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitShapeObject_BoxChannelType : CatalogConduitShapeObject
	{
		public CatalogConduitShapeObject_BoxChannelType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		}
	}
}
