/*
 * Abstract base for structure shape variants that records the manager, enumerated member and
 * element id, then invokes AssignFields so a subclass binds its field objects during base
 * construction; the -1 initial id is always replaced by the constructor.
 */
using System.Data.OleDb;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public abstract class StructureShapeTypeObject
	{
		private int id = -1;
		private Syrofen.Domain.IModelingElementManager manager = null;
		private Syrofen.Domain.IEnumeratedMember member = null;
		public StructureShapeTypeObject(Syrofen.Domain.IModelingElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id)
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

		protected Syrofen.Domain.IModelingElementManager Manager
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
