using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// The sanitary loads of an element; a hydrograph load keeps its curve in a field of its own,
	/// keyed by element and hydrograph index.
	/// </summary>
	public interface ISanitaryLoadsCollectionField : IDomainField, ICloneable, ISelectableField, IDomainElementField, IEditDomainElementField, IEditField, IDataField, ICollectionField, IField {
		ISanitaryHydrographCollectionField GetHydrographFieldFor(int elementID, int itemID);
		IField GetHydrographCountFieldFor(int elementID, int itemID);
		void DeleteHydrographFor(int elementID, int itemID);
		void CopyFrom(ISanitaryLoadsCollectionField field, int sourceID, int targetID);
	}

	public interface ISanitaryLoadsCollectionFieldListManager : ICollectionFieldListManager, IOrderedListManager, IListManager {
		int NextItemID();
	}

	/// <summary>
	/// The time and flow points of one sanitary hydrograph load.
	/// </summary>
	public interface ISanitaryHydrographCollectionField : IDomainField, ICloneable, ISelectableField, IDomainElementField, IEditDomainElementField, IEditField, IDataField, ICollectionField, IField {
	}

	public interface ISanitaryHydrographsCollectionFieldListManager : ICollectionFieldListManager, IOrderedListManager, IListManager {
	}
}
