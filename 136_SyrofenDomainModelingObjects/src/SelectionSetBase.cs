using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Base for selection set elements; selection set fields are looked up with element type 0.
	/// </summary>
	public abstract class SelectionSetBase : ModelingElementBase, ISelectionSet
	{
		#region Public

		public IField SelectionSetField(string name)
		{
			return Manager.DomainDataSet.FieldManager.ModelingElementField(name, ModelingElementType.SelectionSet, 0);
		}

		// The store keeps selection sets as a flat list: each one sits at the root, holds no
		// children and is no folder.

		public virtual int ParentID
		{
			get { return 0; }
			set { throw new System.NotSupportedException(); }
		}

		public virtual ModelingElementCollection Children()
		{
			return new ModelingElementCollection();
		}

		public SelectionSetElementType SelectionSetElementType
		{
			get { return SelectionSetElementType.SelectionSet; }
		}

		#endregion // Public

		#region Internal
		protected override int ElementTypeID { get { return 0; } }
		#endregion // Internal

		public SelectionSetBase(int id, IModelingElementManager manager, IModelingElementDataBroker modelingElementDataBroker)
			: base(id, manager, modelingElementDataBroker)
		{
		}

	}
}
