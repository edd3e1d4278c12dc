/*
 * Abstract base for conduit roughness variants: holds the element id, manager and enumerated
 * member, and calls the subclass's AssignFields in its constructor after all three are set, so
 * overrides can already read Manager.
 */
using System.Data.OleDb;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public abstract class ConduitPhysical_RoughnessTypeObject
	{
		private int id = -1;
		private IModelingElementManager manager = null;
		private Syrofen.Domain.IEnumeratedMember member = null;
		public ConduitPhysical_RoughnessTypeObject(IModelingElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id)
		{
			this.member = member;
			this.id = id;
			this.manager = manager;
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

		protected Syrofen.Domain.IEnumeratedMember Member
		{
			get
			{
				return member;
			}
		}

		protected abstract void AssignFields();
	}
}
