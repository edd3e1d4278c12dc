/*
 * TrapezoidalChannelType shape object with no properties; its TrapezoidalChannelType_ fields are
 * exposed by the element manager instead.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitShapeObject_TrapezoidalChannelType : CatalogConduitShapeObject
	{
		public CatalogConduitShapeObject_TrapezoidalChannelType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		}
	}
}
