namespace Syrofen.Domain.ModelingObjects
{
    using Syrofen.Domain.DataObjects;
    using Syrofen.Support.Support;

	public abstract class TreeElementTypeBase : ElementTypeUpdatableBase, ITreeElementType
	{
		/// <summary>
		/// Gets the unique identifier of the parent <see cref="ITreeElementType"/> instance.
		/// </summary>
		/// <remarks>This attribute will not be present on the root <see cref="ITreeElementType"/> instance in a <see cref="ITreeElementTypeManager"/> collection.</remarks>
		public int ParentID {
			get { return TreeElementTypeDataBroker.GetParentID(Id); }
		}

		/// <summary>
		/// Gets a collection of <see cref="ITreeElementType"/> instances that describe the data elements configured as children to this element.
		/// </summary>
		/// <returns>A <see cref="HmIDCollection"/> containing a collection of the unique identifiers of the sub <see cref="ITreeElementType"/> instances.</returns>
		public HmIDCollection SubElementTypes() {
			// The false argument is passed straight to the broker. Its meaning depends on
			// ChildIDs.
			return TreeElementTypeDataBroker.ChildIDs(Id, false);
		}

		public TreeElementTypeBase(int id, ITreeElementTypeDataBroker dataBroker) : base(id, dataBroker) { }

		/// <summary>
		/// The cast holds only because the constructor takes an ITreeElementTypeDataBroker and
		/// passes it to the base class.
		/// </summary>
		protected ITreeElementTypeDataBroker TreeElementTypeDataBroker {
			get { return (ITreeElementTypeDataBroker)TypeDataBroker; }
		}
	}
}
