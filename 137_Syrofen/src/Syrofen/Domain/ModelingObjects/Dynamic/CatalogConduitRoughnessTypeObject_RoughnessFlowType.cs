/*
 * RoughnessFlowType variant that resolves nothing in AssignFields, so it carries only the base
 * class's manager, member and Id.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitRoughnessTypeObject_RoughnessFlowType : CatalogConduitRoughnessTypeObject
	{
		public CatalogConduitRoughnessTypeObject_RoughnessFlowType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		protected override void AssignFields()
		{
		}
	}
}
