/*
 * Lets an embedded sticky object look up one of its fields by name. It does this by casting its
 * Manager to IEmbeddedStickyObjectManager and delegating the lookup to it. The manager is the
 * interface type the constructor requires. Its element type id is fixed at 0.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
namespace Syrofen.Domain.ModelingObjects
{
	public abstract class EmbeddedStickyObjectBase : ModelingElementBase, IEmbeddedStickyObject
	{
		#region Public methods and properties
		public IField EmbeddedStickyObjectField(string name)
		{
			return ((IEmbeddedStickyObjectManager)Manager).EmbeddedStickyObjectField(name);
		}

		#region Constructors
		public EmbeddedStickyObjectBase(int id, IEmbeddedStickyObjectManager manager, IModelingElementDataBroker modelingElementDataBroker)
			: base(id, manager, modelingElementDataBroker)
		{
		}
		#endregion
		#endregion //properties and methods

		#region Private methods and properties
		#region Protected/Private Properties
		protected override int ElementTypeID
		{
			get
			{
				return 0;
			}
		}
		#endregion
		#endregion //protected and private members
	}
}
