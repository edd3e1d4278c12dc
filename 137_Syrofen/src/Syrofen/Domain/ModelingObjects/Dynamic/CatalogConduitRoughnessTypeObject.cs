/*
 * Abstract base for roughness-type objects: it keeps the manager, enumerated member and Id, then
 * calls the abstract AssignFields so each subclass can resolve its fields.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public abstract class CatalogConduitRoughnessTypeObject
	{
		private int id = -1;
		private IModelingElementManager manager;
		private IEnumeratedMember member;

		protected abstract void AssignFields();

		public CatalogConduitRoughnessTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id)
		{
			this.member = member;
			this.id = id;
			this.manager = manager;

			// Id and manager are set before this call, so overrides may use them.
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
