/*
 * Declares storage for domain element field types of two kinds: those tied to an alternative type
 * ID, and non-alternative ones tied directly to a domain element type. Alternative field types are
 * linked to the element types that support them through AddSupportedDomainElementType and
 * DropSupportedDomainElementType, and several queries can take the element type hierarchy into
 * account. The Add overloads build from a plain typed field to binary serialization and shared
 * enum members, with separate adders for enumerated-member and collection fields.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
	public interface IDomainElementFieldTypeDataBroker : IFieldTypeDataBroker
	{
        int GetId(string name, int alternativeTypeID);
        int GetNonAlternativeFieldTypeId(string name, int domainElementTypeID);
		int GetAlternativeTypeID(int fieldTypeID);

		bool Exists(int fieldTypeID, int alternativeTypeID);
        /// <summary>
        /// When includeHierarchy is set the match may come from a type other than
        /// domainElementTypeID, and the out parameter reports which element type ID it came from.
        /// </summary>
        bool NonAlternativeFieldTypeExists(int fieldTypeID, int domainElementTypeID, bool includeHierarchy, out int baseDomainElementTypeID);
	    bool NonAlternativeFieldTypeExists(string name, int domainElementTypeID, bool includeHierarchy);

	    /// <summary>
	    /// The two-argument overload has no includeParentTypes flag; the three-argument one makes
	    /// the parent-type lookup an explicit choice.
	    /// </summary>
	    bool SupportsFieldType(int fieldTypeID, int domainElementTypeID);
        bool SupportsFieldType(int fieldTypeID, int domainElementTypeID, bool includeParentTypes);

        int AddNonAlternativeFieldType(string name, int domainElementTypeID, FieldDataType type);
		int Add(string name, int alternativeTypeID, FieldDataType type);
		int Add(string name, int alternativeTypeID, FieldDataType type, bool serializeAsBinary);
        int Add(string name, int alternativeTypeID, FieldDataType type, bool serializeAsBinary, HmIDCollection sharedEnumMembers);
		/// <summary>
		/// Enumerated-member and collection field types take a collectionAttributeParentID that
		/// links them to an owning collection field type.
		/// </summary>
		int AddEnumeratedMemberFieldType(string name, int alternativeTypeID, FieldDataType type, int enumeratedTypeMemberID, int collectionAttributeParentID, bool serializeAsBinary);
        int AddFieldTypeForCollection(string name, int alternativeTypeID, FieldDataType type, int collectionAttributeParentID);

        /// <summary>
        /// FieldTypeIDs narrows step by step: by alternative type, then also by domain element
        /// type, then with ignoreProductFiltering deciding whether product filtering applies.
        /// </summary>
        HmIDCollection FieldTypeIDs(int alternativeTypeID);
        HmIDCollection FieldTypeIDs(int alternativeTypeID, int domainElementTypeID);
        HmIDCollection FieldTypeIDs(int alternativeTypeID, int domainElementTypeID, bool ignoreProductFiltering);

        HmIDCollection FieldTypeIDsForDomainElementType(int domainElementTypeID);
        HmIDCollection NonAlternativeFieldTypeIDs(int domainElementTypeID);

        void AddSupportedDomainElementType(int domainElementTypeID, int domainElementFieldTypeID);
        void DropSupportedDomainElementType(int domainElementTypeID, int domainElementFieldTypeID);

	    void DropNonAlternativeFieldType(int fieldTypeID);
        bool IsNonAlternativeFieldType(int fieldTypeID);

		HmIDCollection SupportedDomainElementTypeIDs(int domainElementFieldTypeID);

        /// <summary>
        /// The table name depends on both the field type and the domain element type.
        /// </summary>
        string GetTableName(int fieldTypeID, int domainElementTypeID);

        void RefactorSubEnumFieldTypeToNonEnumerated(int fieldTypeID, int alternativeTypeID);
	}
}
