using Syrofen.Domain.DataObjects.Security;
using Syrofen.Domain.DataObjects.SchemaUpdate;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    /// <summary>
    /// Fields serve as labels for a <see cref="Syrofen.Support.Element.ISupportElement">support element's</see> data.
    /// This interface is concerned with creating and managing these Field types, which define a support element's schema.
    /// </summary>
    public interface IFieldTypeDataBroker : IDataBroker
    {
        #region Properties

        /// <summary>
        /// The default value of this Field type.
        /// </summary>
        string GetDefaultValue(int id);
        /// <summary>
        /// Sets the default value of this Field type.
        /// </summary>
        void SetDefaultValue(int id, string defaultValue);

        #region Traits

       
        /// <summary>
        /// Returns whether the Field may be left out of the data store; it pairs with
        /// SetIsOptional, which explains the cost of making a Field optional.
        /// </summary>
        bool GetIsOptional(int id);

        /// <summary>
        /// Denotes a Field is optional, meaning it is either included in or omitted from the data store.  Optional fields
        /// can save on data store space, but they increase code complexity left and right.
        /// Do not abuse this option.
        /// </summary>
        void SetIsOptional(int id, bool isOptional);

        /// <summary>
        /// Is this property read-only?
        /// </summary>
        bool GetIsReadOnly(int id);

        /// <summary>
        /// Sets whether this property is read-only or not
        /// </summary>
        void SetIsReadOnly(int id, bool isReadOnly);



        /// <summary>
        /// Is this property stored as an integral type?
        /// </summary>
        bool GetIsIntegral(int id);

        /// <summary>
        /// Sets whether this property is stored as an integral type or not
        /// </summary>
        void SetIsIntegral(int id, bool isIntegral);

        #endregion
        
        /// <summary>
        /// Is this property stored in the database using a binary serializer?
        /// </summary>
        bool GetIsSerializedAsBinary(int id);

        /// <summary>
        /// Sets whether binary serialization should be used for the property, or 
        /// the default field storage mechanism (normal attributes).
        /// </summary>
        void SetIsSerializedAsBinary(int id, bool serializeAsBinary);

        #endregion

        #region Methods

        /// <summary>
        /// Creates a new Field
        /// </summary>
        /// <returns>ID of the new Field</returns>
        int Add(string name, int supportElementTypeID, Syrofen.Support.Support.FieldDataType type);
        
        /// <summary>
        /// Creates a new Field
        /// </summary>
        /// <returns>ID of the new Field</returns>
        int Add(string name, int supportElementTypeID, Syrofen.Support.Support.FieldDataType type, bool serializedAsBinary);

        /// <summary>
        /// Creates a new Field
        /// </summary>
        /// <param name="sharedEnumMembers">An <see cref="HmIDCollection"/> of <see cref="IEnumeratedTypeMember"/> ids that can 
        /// be used as values of this Field</param>
        /// <returns>ID of the new Field</returns>
        int Add(string name, int supportElementTypeID, Syrofen.Support.Support.FieldDataType type, bool serializedAsBinary, HmIDCollection sharedEnumMembers);
        
        /// <summary>
        /// Creates a new Field
        /// </summary>
        /// <param name="supportElementTypeID">The <see cref="ISupportElementType">type</see> of Field</param>
        /// <param name="type">The Field's value type</param>
        /// <param name="enumeratedTypeMemberID">The <see cref="IEnumeratedTypeMember">ID</see> of the enumerated type member, if any, the Field is for</param>
        /// <param name="index">If the Field is used for a <see cref="DotNetTypes.HmCollection">collection</see>, the index in the collection, else -1</param>
        /// <param name="serializedAsBinary">True for data stores to serialize the Field in a binary format</param>
        /// <returns>ID of the new Field</returns>
        int AddEnumeratedMemberFieldType(string name, int supportElementTypeID, 
         Syrofen.Support.Support.FieldDataType type, int enumeratedTypeMemberID, int collectionAttributeParentID, bool serializeAsBinary);

        /// <summary>
        /// Creates a new Field
        /// </summary>
        /// <param name="supportElementTypeID">The <see cref="ISupportElementType">type</see> of Field</param>
        /// <param name="type">The Field's value type</param>
        /// <param name="index">If the Field is used for a <see cref="DotNetTypes.HmCollection">collection</see>, the index in the collection, else -1</param>
        /// <returns>ID of the new Field</returns>
        int AddFieldTypeForCollection(string name, int supportElementTypeID, Syrofen.Support.Support.FieldDataType type, int collectionAttributeParentID);
        
        /// <summary>
        /// Gets the <see cref="ISupportElementType"/> of a Field
        /// </summary>
        /// <param name="fieldTypeID"></param>
        int GetSupportElementTypeID(int fieldTypeID);
        
        /// <summary>
        /// Determines if a field type exists
        /// </summary>
        /// <param name="attributeTypeID">Field ID</param>
        /// <param name="supportElementTypeID">Support element type ID</param>
        bool Exists(int attributeTypeID, int supportElementTypeID);

        #endregion
    }
}
