using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// The gutter sections of an element; an irregular section keeps its cross-section points in
	/// a field of their own, keyed by element and cross-section index.
	/// </summary>
	public interface IGutterSectionCollectionField : IDomainField, ICloneable, ISelectableField, IDomainElementField, IEditDomainElementField, IEditField, IDataField, ICollectionField, IField {
		IGutterCrossSectionDataCollectionField GetGutterCrossSectionDataFor(int elementID, int itemID);
		IField GetGutterCrossSectionDataCountFieldFor(int elementID, int itemID);
		void DeleteGutterCrossSectionDataFor(int elementID, int itemID);
		void CopyFrom(IGutterSectionCollectionField field, int sourceID, int targetID);
	}

	/// <summary>
	/// The rows of a gutter section collection; NextItemID gives the cross-section index for a new
	/// irregular section.
	/// </summary>
	public interface IGutterSectionCollectionFieldListManager : ICollectionFieldListManager, IOrderedListManager, IListManager {
		int NextItemID();
	}

	/// <summary>
	/// The station and elevation points of one irregular gutter section.
	/// </summary>
	public interface IGutterCrossSectionDataCollectionField : IDomainField, ICloneable, ISelectableField, IDomainElementField, IEditDomainElementField, IEditField, IDataField, ICollectionField, IField {
	}

	public interface IGutterCrossSectionDataCollectionFieldListManager : ICollectionFieldListManager, IOrderedListManager, IListManager {
	}
}
