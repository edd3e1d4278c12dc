/*
 * Declares field types for support elements, each owned by one support element type ID. The Add
 * overloads build from a plain typed field to binary serialization and shared enum member IDs,
 * with enumerated-member and collection fields linked by collectionAttributeParentID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    public interface ISupportElementFieldTypeDataBroker : IFieldTypeDataBroker
    {
        int GetId(string name, int supportElementTypeId);
        int GetSupportElementTypeID(int id);

        bool Exists(int fieldTypeID, int supportElementTypeID);

        int Add(string name, int supportElementTypeID, FieldDataType type);
        int Add(string name, int supportElementTypeID, FieldDataType type, bool serializeAsBinary);
        int Add(string name, int supportElementTypeID, FieldDataType type, bool serializeAsBinary, HmIDCollection sharedEnumMemberIDs);
        int AddEnumeratedMemberFieldType(string name, int supportElementTypeID, FieldDataType type, int enumeratedTypeMemberID, int collectionAttributeParentID, bool serializeAsBinary);
        int AddFieldTypeForCollection(string name, int supportElementTypeID, FieldDataType type, int collectionAttributeParentID);

        HmIDCollection FieldTypeIDs(int supportElementTypeID);

        /// <summary>
        /// The table name is looked up from the field type ID alone, which GetSupportElementTypeID
        /// resolves to its owning type.
        /// </summary>
        string GetTableName(int id);
    }
}
