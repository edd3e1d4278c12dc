/*
 * Roughness subclass with no fields of its own: AssignFields is empty, so an instance carries only
 * the id, manager and member stored by its base.
 */
using System.Data.OleDb;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogPipe_RoughnessTypeObject_CatalogPipe_HorizontalSegmentType : CatalogPipe_RoughnessTypeObject 
	{
		public CatalogPipe_RoughnessTypeObject_CatalogPipe_HorizontalSegmentType(Syrofen.Domain.ISupportElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

        protected override void AssignFields()
		{
		}
	}
}
