/*
 * Abstract base for open cross-section variants of gutters; it keeps id, manager and member in
 * private fields exposed through read-only properties, and runs AssignFields at the end of its
 * constructor so subclasses can bind their fields from Manager.
 */
using System.Data.OleDb;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public abstract class GutterPhysical_OpenCrossSectionTypeObject
	{
		private int id = -1;
		private IModelingElementManager manager = null;
		private Syrofen.Domain.IEnumeratedMember member = null;
		
		public GutterPhysical_OpenCrossSectionTypeObject(IModelingElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id)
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
