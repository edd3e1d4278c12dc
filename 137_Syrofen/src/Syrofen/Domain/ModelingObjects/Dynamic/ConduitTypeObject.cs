/*
 * Base class for objects tied to one conduit type member. The constructor stores the enumerated
 * member, Id and manager before it calls AssignFields, so a subclass override can already read
 * Manager, Member and Id, which are exposed only through protected getters.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public abstract class ConduitTypeObject
	{
		#region Private Variables

		protected abstract void AssignFields();
		private int id = -1;
		private IModelingElementManager manager;
		private IEnumeratedMember member;

		#endregion

		#region Constructor

        public ConduitTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id)
		{
			this.member = member;
			this.id = id;
			this.manager = manager;
			AssignFields();
		}

		#endregion

		#region Properties

		public int Id
		{
			get {return id;}
		}

		protected IModelingElementManager Manager
		{
			get { return manager; }
		}
		protected IEnumeratedMember Member
		{
			get { return member; }
		}
		#endregion


	}
}
