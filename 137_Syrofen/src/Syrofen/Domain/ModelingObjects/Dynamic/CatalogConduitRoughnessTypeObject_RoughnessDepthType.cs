/*
 * RoughnessDepthType variant with no fields of its own; it keeps only the manager, member and Id
 * held by its base class.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitRoughnessTypeObject_RoughnessDepthType : CatalogConduitRoughnessTypeObject
	{
		public CatalogConduitRoughnessTypeObject_RoughnessDepthType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		}
	}
}
