using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Base for the editable values of one conduit shape, stored per element Id in the manager's
	/// fields.
	/// </summary>
	public abstract class ConduitShapeObject
	{
		#region Private Variables

		protected abstract void AssignFields();
		private int id = -1;
		private IModelingElementManager manager;

		#endregion

		#region Constructor

        public ConduitShapeObject(IModelingElementManager manager, int id)
		{
			this.id = id;
			this.manager = manager;
			// The derived constructor has not run yet when this is called, so AssignFields may
			// only use Manager and Id, which are both already set above.
			AssignFields();
		}

		/// <summary>
		/// The shape objects of the enumerated conduit shape field pass their member too; the shape
		/// object reads its values by Id only.
		/// </summary>
		public ConduitShapeObject(IModelingElementManager manager, IEnumeratedMember member, int id)
			: this(manager, id)
		{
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
		#endregion


	}
}
