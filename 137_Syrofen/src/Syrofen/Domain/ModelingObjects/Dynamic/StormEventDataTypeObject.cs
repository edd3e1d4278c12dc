/*
 * Abstract base for storm-event data objects that keeps an id, a modeling element manager and an
 * enumerated member. The constructor stores all three and then calls the subclass's AssignFields.
 */
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public abstract class StormEventDataTypeObject
	{
		protected abstract void AssignFields();

		private int id = -1;
		private IModelingElementManager manager = null;
		private IEnumeratedMember member = null;

		public StormEventDataTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id)
		{
			this.member = member;
			this.id = id;
			this.manager = manager;
			// Called after the three fields are set, so overrides can read Id, Manager and Member.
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
