/*
 * Contracts for inflow list fields. A list field hands out, for an element and an index, the field
 * that holds one hydrograph and a field that holds its count. It can also delete a hydrograph and
 * copy lists between elements. Its list manager can supply the next item ID.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Summary description for IInflowListCollectionField.
	/// </summary>
	public interface IInflowListCollectionField : IDomainField, ICloneable, ISelectableField, Syrofen.Domain.IDomainElementField, Syrofen.Domain.IEditDomainElementField, Syrofen.Support.Support.IEditField, Syrofen.Domain.IDataField, Syrofen.Domain.ICollectionField, Syrofen.Support.Support.IField {
		/// <summary>
		/// The cross-element count field calls this with an element ID and a hydrograph index, and
		/// caches what it returns.
		/// </summary>
		IInflowHydrographListCollectionField GetHydrographFieldFor(int elementID, int index);
		IField GetHydrographCountFieldFor(int elementID, int index);
		/// <summary>
		/// This method takes an item ID, while the lookups above take an index.
		/// </summary>
		void DeleteHydrographFor(int elementID, int itemID);
		/// <summary>
		/// Copies from the other field's sourceID entry to this field's targetID entry.
		/// </summary>
		void CopyFrom(IInflowListCollectionField field, int sourceID, int targetID);
	}

	/// <summary>
	/// Summary description for IInflowListCollectionFieldListManager.
	/// </summary>
	public interface IInflowListCollectionFieldListManager : ICollectionFieldListManager, IOrderedListManager, IListManager {
		/// <summary>
		/// Returns the ID to use for the next item added to the list.
		/// </summary>
		int NextItemID();
	}

	/// <summary>
	/// The time and flow points of one inflow hydrograph.
	/// </summary>
	public interface IInflowHydrographListCollectionField : IDomainField, ICloneable, ISelectableField, Syrofen.Domain.IDomainElementField, Syrofen.Domain.IEditDomainElementField, Syrofen.Support.Support.IEditField, Syrofen.Domain.IDataField, Syrofen.Domain.ICollectionField, Syrofen.Support.Support.IField {
	}

	public interface IInflowHydrographListCollectionFieldListManager : ICollectionFieldListManager, IOrderedListManager, IListManager {
	}
}
