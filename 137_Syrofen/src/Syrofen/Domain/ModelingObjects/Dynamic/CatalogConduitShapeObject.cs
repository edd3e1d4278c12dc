/*
 * Abstract base for the catalog conduit shape objects: it stores the manager, member and Id, then
 * calls the abstract AssignFields.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public abstract class CatalogConduitShapeObject
	{
		private int id = -1;
		private IModelingElementManager manager;
		private IEnumeratedMember member;

		protected abstract void AssignFields();

		public CatalogConduitShapeObject(IModelingElementManager manager, IEnumeratedMember member, int id)
		{
			this.member = member;
			this.id = id;
			this.manager = manager;

			// The subclass override runs here, before the subclass constructor body, with Id and
			// manager already set.
			AssignFields();
		}

		public int Id
		{
			get
			{
				return id;
			}
		}

		protected IModelingElementManager Manager
		{
			get
			{
				return manager;
			}
		}

		protected IEnumeratedMember Member
		{
			get
			{
				return member;
			}
		}
	}
}
