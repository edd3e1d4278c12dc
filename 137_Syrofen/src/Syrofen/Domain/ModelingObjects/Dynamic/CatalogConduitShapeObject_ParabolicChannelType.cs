/*
 * ParabolicChannelType shape variant with no fields; it keeps only the inherited Id, manager and
 * member.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitShapeObject_ParabolicChannelType : CatalogConduitShapeObject
	{
		public CatalogConduitShapeObject_ParabolicChannelType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		}
	}
}
