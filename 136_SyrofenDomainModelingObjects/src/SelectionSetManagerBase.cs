/*
 * Manages selection sets or profiles as one flat list with no folders: tree queries report every
 * element at the root and no folders, and each element is created as a GenericSelectionSet sharing
 * this manager's data broker.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	public abstract class SelectionSetManagerBase : ModelingElementManagerBase, ISelectionSetManager
	{
		#region Public
		#region IFieldManager

		public IField SelectionSetField(string name)
		{
			// SelectionSetElementIDs is always looked up as a selection-set field with element
			// type 0, even when this manager handles profiles; every other name uses this
			// manager's own modeling element type and element type id.
			if (name == "SelectionSetElementIDs")
			{
				return DomainDataSet.FieldManager.ModelingElementField(name, ModelingElementType.SelectionSet, 0);
			}
			return DomainDataSet.FieldManager.ModelingElementField(name, ModelingElementType, ElementTypeID);
		}

		#endregion // IFieldManager

		#region ITreeElementManager

		// The store keeps selection sets as a flat list, without folders: all of them are at the
		// root.

		public virtual ModelingElementCollection BaseElements()
		{
			// With every set at the root, the base elements are all elements.
			return Elements();
		}

		public virtual ModelingElementCollection ChildrenOfElement(int parentID)
		{
			return new ModelingElementCollection();
		}

		/// <summary>
		/// The root (0) holds every selection set; any other id is no folder.
		/// </summary>
		public int ChildCount(int folderID)
		{
			return folderID == 0 ? Count : 0;
		}

		public HmIDCollection SelectionSetFolderIDs()
		{
			return new HmIDCollection();
		}

		/// <summary>
		/// 0: there is no such folder.
		/// </summary>
		public int FindFolder(string folder, int parentID)
		{
			return 0;
		}

		#endregion // ITreeElementManager

		#endregion // Public

		#region Internal

		protected override IModelingElement NewModelingElement(int id)
		{
			return new GenericSelectionSet(id, this, ModelingElementDataBroker);
		}
		/// <summary>
		/// The element type id is the broker's SelectionSetType as an int.
		/// </summary>
		protected override int ElementTypeID { get { return (int)SelectionSetManagerDataBroker.SelectionSetType; } }
		protected ISelectionSetManagerDataBroker SelectionSetManagerDataBroker { get { return (ISelectionSetManagerDataBroker)ModelingElementManagerDataBroker; } }

		#endregion // Internal

		/// <summary>
		/// A Standard broker makes this a SelectionSet manager; any other SelectionSetType makes it
		/// a Profile manager.
		/// </summary>
		public SelectionSetManagerBase(IDomainDataSet domainDataSet, ISelectionSetManagerDataBroker selectionSetManagerDataBroker)
			: base(domainDataSet, selectionSetManagerDataBroker.SelectionSetType == SelectionSetType.Standard ? ModelingElementType.SelectionSet : ModelingElementType.Profile, selectionSetManagerDataBroker)
		{
		}
	}
}
