/*
 * Abstract base for transition type objects that keeps an id, a modeling element manager and an
 * enumerated member. The constructor assigns them and then calls the subclass's AssignFields.
 */
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public abstract class TransitionTypeObject
	{
		protected abstract void AssignFields();

		private int id = -1;
		private IModelingElementManager manager = null;
		private IEnumeratedMember member = null;

		public TransitionTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id)
		{
			this.member = member;
			this.id = id;
			this.manager = manager;
			// Runs after the fields are assigned and before any subclass constructor body, so
			// overrides see Id, Manager and Member.
			AssignFields();
		}

		/// <summary>
		/// Gets the id of the element.
		/// </summary>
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
