/*
 * Base for the pump curve type objects. It stores the manager, the enumerated member and the id,
 * and then calls the abstract AssignFields so that a subclass can cache its field objects from
 * Manager.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public abstract class PumpCurveTypeObject
	{
		#region Constructors

		public PumpCurveTypeObject(IModelingElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id)
		{
			// The three values are stored before AssignFields runs, so an override can already
			// read Manager and Id.
			this.member = member;
			this.id = id;
			this.manager = manager;
			AssignFields();
		}
		#endregion
		#region Public Properties

		public int Id
		{
			get
			{
				return id;
			}
		}

		#endregion

		protected abstract void AssignFields();
		
		private int id = -1;
		private IModelingElementManager manager = null;
		private IEnumeratedMember member = null;
		#region Protected Properties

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
		#endregion

	}
}
