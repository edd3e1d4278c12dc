/*
 * Declares the schema side of a support element type: adding plain, enumerated and collection
 * field types, deleting them by ID, looking them up by ID or name, and storing an associated
 * action as a factory class name, a method name and a dictionary of string parameters.
 */
using Syrofen.Support.Support;
using System.Collections.Generic;

namespace Syrofen.Domain
{
    public interface ISupportElementType : IModelingElementType
    {
        ISupportElementFieldType AddFieldType( string name, FieldDataType type );
        ISupportElementFieldType AddCollectionFieldType( string name, bool serializeAsBinary );
        ISupportElementFieldType AddFieldType( string name, FieldDataType type, int enumFieldTypeID, string[] sharedEnumMembers );
        void DeleteFieldType( int supportElementFieldTypeID );
        ISupportElementFieldType FieldType( int fieldTypeId );
        ISupportElementFieldType FieldType( string name );
        void GetAssociatedAction( out string factoryClassName, out string methodName, out IDictionary<string, string> parameters );
        void SetAssociatedAction( string factoryClassName, string methodName, IDictionary<string, string> parameters );
    }
}
