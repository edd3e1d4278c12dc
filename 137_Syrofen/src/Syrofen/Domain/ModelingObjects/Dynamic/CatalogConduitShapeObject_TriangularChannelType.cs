/*
 * TriangularChannelType shape variant whose empty AssignFields leaves only the inherited Id,
 * manager and member.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitShapeObject_TriangularChannelType : CatalogConduitShapeObject
	{
		public CatalogConduitShapeObject_TriangularChannelType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		}
	}
}
