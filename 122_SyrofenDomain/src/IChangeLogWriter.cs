/*
 * Declares the writer for change-log entries, obtained from IChangeLogDatabase.GetChangeLogWriter.
 * It mirrors the Write methods of IChangeLog and adds a settable nullable Guid CurrentContext.
 * Enabled and SmartChangeTrackingEnabled are settable as on IChangeLog, and CommitSQLTransaction
 * is called separately from the writes.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Domain
{
    public interface IChangeLogWriter {
		/// <summary>
		/// Nullable Guid, so a caller can set a context or clear it back to null.
		/// </summary>
		Nullable<Guid> CurrentContext { get; set; }

		bool Enabled { get; set; }

		bool SmartChangeTrackingEnabled { get; set; }

		void CommitSQLTransaction();

		void WriteAlternativeAdd(int alternativeID, int parentAlternativeID, int alternativeTypeID, bool isChildAlternative);

		void WriteAlternativeDelete(int alternativeID, int alternativeTypeID);

		void WriteAlternativeDuplicated(int alternativeID, int alternativeTypeID, int parentID);

		void WriteAlternativeMerge(int alternativeID, int alternativeTypeID, int parentID);

		void WriteAlternativeModified(int alternativeID, int alternativeTypeID, string fieldTypeLabel, object newValue);

		/// <summary>
		/// Named WriteAlternativeParentIDChanged here, while IChangeLog declares the same
		/// parameters under WriteAlternativeParentChanged.
		/// </summary>
		void WriteAlternativeParentIDChanged(int alternativeID, int alternativeTypeID, int parentID);

		void WriteAlternativeRestore(int alternativeID, int alternativeTypeID);

		void WriteChangeLogArchived();

		void WriteCollectionFieldGlobalEdit(int alternativeID, int alternativeTypeID, IDomainElementFieldType domainElementCollectionFieldType,
											string fieldType, IList<int> elementIDs, object value);

		void WriteCollectionValueAdd(int domainElementID, int alternativeID, int alternativeTypeID,
																	IDomainElementFieldType domainElementCollectionFieldType);

		void WriteCollectionValueDelete(int domainElementID, int alternativeID, int alternativeTypeID,
																	IDomainElementFieldType domainElementCollectionFieldType);

		void WriteDomainElementAdd(int elementID, int domainElementTypeID);

		void WriteDomainElementDelete(int elementID, int domainElementTypeID);

		void WriteDomainElementEdit(int domainElementID, int alternativeID, int alternativeTypeID, string fieldTypeLabel, object newValue);

		void WriteDomainElementEditCollection(int domainElementID, int alternativeID, int alternativeTypeID, IDomainElementFieldType domainElementCollectionFieldType,
											  string fieldTypeLabel);

		/// <summary>
		/// The type ID is nullable, so an edit outside any alternative can be logged without
		/// knowing the element type.
		/// </summary>
		void WriteDomainElementEditNoAlternative(int domainElementID, int? domainElementTypeID, string fieldTypeLabel, object newValue);

		/// <summary>
		/// Takes pairs of element ID and new value, so each element gets its own value in one call.
		/// WriteCollectionFieldGlobalEdit instead applies one value to a list of IDs.
		/// </summary>
		void WriteDomainElementGlobalEdit(int alternativeID, int alternativeTypeID, string fieldType, Dictionary<int, object> elementIDNewValueDictionary);

		/// <summary>
		/// HmIDCollection is qualified in full because this file imports only System and
		/// System.Collections.Generic.
		/// </summary>
		void WriteDomainElementRestore(Support.Support.HmIDCollection elementIDs, int domainElementTypeID);

		void WriteDomainElementRestore(int elementID, int domainElementTypeID);

		void WriteDomainElementTypeLogContext(int elementID, int elementTypeID);

		void WriteTrackingTurnedOff();

		void WriteTrackingTurnedOn();

		void WriteTrackingViewed();
	}
}
