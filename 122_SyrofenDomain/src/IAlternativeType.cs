/*
 * Declares the field schema of an alternative type, extending IModelingElementType. It adds, looks
 * up, lists and deletes field types for domain elements and for the system record, by name or by
 * integer ID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IAlternativeType:IModelingElementType {
		IDomainElementFieldType AddFieldType(string name, FieldDataType type);
		IDomainElementFieldType AddCollectionFieldType(string name, bool serializeAsBinary);

		/// <summary>
		/// Enum overload: besides the name and data type, it takes an enum field type ID and an
		/// array of shared enum member names.
		/// </summary>
		IDomainElementFieldType AddFieldType(string name, FieldDataType type, int enumFieldTypeID, string[] sharedEnumMembers);

		ISystemRecordFieldType AddSystemRecordFieldType(string name, FieldDataType type);

		ISystemRecordFieldType AddSystemRecordCollectionFieldType(string name, bool serializeAsBinary);

		bool SystemRecordFieldTypeExists(string name);

		/// <summary>
		/// Deletes by integer ID, while SystemRecordFieldTypeExists checks by name.
		/// </summary>
		void DeleteSystemRecordFieldType(int systemRecordFieldTypeID);

		IDomainElementFieldType FieldType(string name);
		IDomainElementFieldType FieldType(int attributeTypeId);

		ISystemRecordFieldType SystemRecordFieldType(int fieldTypeId);
		ISystemRecordFieldType SystemRecordFieldType(string name);

		FieldTypeCollection SystemRecordFieldTypes();

		FieldTypeCollection FieldTypes(int domainElementTypeID);
		FieldTypeCollection FieldTypes(int domainElementTypeID, bool excludeInherited);

		void DeleteFieldType(int domainElementFieldTypeID);

		HmIDCollection SupportedDomainElementTypeIDs();
		void DropObsoleteObjects();
	}
}
