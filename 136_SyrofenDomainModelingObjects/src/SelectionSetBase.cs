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
