/*
 * Abstract base for wet well volume variants: the constructor stores member, id and manager and
 * then calls AssignFields, so each subclass binds its fields from Manager during base
 * construction, before its own constructor body runs.
 */
using System.Data.OleDb;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public abstract class WetWellVolumeObject
	{
		private int id = -1;
		private IModelingElementManager manager = null;
		private Syrofen.Domain.IEnumeratedMember member = null;
		
		public WetWellVolumeObject(IModelingElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id)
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
