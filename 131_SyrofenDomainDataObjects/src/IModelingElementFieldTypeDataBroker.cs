/*
 * Declares storage for field types attached to modeling elements, each scoped by a
 * ModelingElementType together with an element type ID. The Add overloads grow from a plain typed
 * field to binary serialization and shared enum members, and enumerated-member and collection
 * field types hang off a collectionAttributeParentID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
	public interface IModelingElementFieldTypeDataBroker : IFieldTypeDataBroker
	{
        ModelingElementType ModelingElementType(int fieldTypeID);

        /// <summary>
        /// Existence is checked against the full scope, by ID or by name, so a field type is found
        /// only under its own element kind and type ID.
        /// </summary>
        bool Exists(int fieldTypeID, ModelingElementType type, int elementTypeID);
        bool Exists(string fieldTypeName, ModelingElementType type, int elementTypeID);

        int Add(string name, FieldDataType type, ModelingElementType modelingElementType, int elementTypeID);
        int Add(string name, FieldDataType type, ModelingElementType modelingElementType, int elementTypeID, bool serializeAsBinary);
        int Add(string name, FieldDataType type, ModelingElementType modelingElementType, int elementTypeID, bool serializeAsBinary, HmIDCollection sharedEnumMembers);
        int AddEnumeratedMemberFieldType(string name, FieldDataType type, ModelingElementType modelingElementType, int elementTypeID, int enumeratedTypeMemberID, int collectionAttributeParentID, bool serializeAsBinary);
        /// <summary>
        /// The argument order here puts the element kind and type ID before the FieldDataType,
        /// unlike the Add overloads.
        /// </summary>
        int AddFieldTypeForCollection(string name, ModelingElementType elementType, int modelingElementTypeID, FieldDataType type, int collectionAttributeParentID);

        HmIDCollection FieldTypeIDs(ModelingElementType type, int elementTypeID);

        int GetElementTypeID(int fieldTypeID);
        int GetId(string name, int elementTypeId, ModelingElementType modelingElementType);
        /// <summary>
        /// The table name needs only the field type ID here.
        /// </summary>
        string GetTableName(int id);
	}
}
