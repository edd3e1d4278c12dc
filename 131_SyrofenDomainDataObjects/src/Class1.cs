/*
 * Declares broker contracts through which domain code reads and writes per-alternative records,
 * system record field types, tree-structured elements and element types, and named types, all
 * addressed by integer IDs. It also declares transaction control for connections and two event
 * handler delegates. Several interfaces extend ITypeDataBroker and IDataBroker. Because of that,
 * an implementation of a tree element type broker or a system record field type broker must also
 * supply the naming, labelling, notes and deletion members declared here.
 */
namespace Syrofen.Domain.DataObjects
{
    /// <summary>
    /// Record access for one alternative: base and child records, local or inherited state, scalar
    /// and table-valued fields keyed by field type ID, and copying one alternative's record onto
    /// another.
    /// </summary>
    public interface ISystemAlternativeRecordDataBroker : IDataBroker
    {
        void InsertBaseRecord(int alternativeID);
        void InsertChildRecord(int alternativeID);
        bool IsRecordLocal(int alternativeID);
        void MakeRecordLocal(int alternativeID);
        void MakeRecordInherited(int alternativeID);
        void MergeRecord(int alternativeID);
        object GetValue(int alternativeID, int fieldTypeID);
        double GetDoubleValue(int alternativeID, int fieldTypeID);
        void SetValue(int alternativeID, int fieldTypeID, object newValue);
        /// <summary>
        /// The empty table takes only a field type ID, so its shape depends on the field type
        /// alone; the get and set members below move a whole DataTable for one alternative.
        /// </summary>
        System.Data.DataTable GetEmptyCollectionTable(int fieldTypeID);
        System.Data.DataTable GetCollectionValue(int alternativeID, int fieldTypeID);
        void SetCollectionValue(int alternativeID, int fieldTypeID, System.Data.DataTable value);
        void CopyRecord(int fromAlternativeID, int toAlternativeID);
    }
    /// <summary>
    /// The two Add overloads differ only by the serializeAsBinary flag and return an int. Lookup by
    /// name and the Exists checks are scoped by an alternative type ID.
    /// </summary>
    public interface ISystemRecordFieldTypeDataBroker : IFieldTypeDataBroker, ITypeDataBroker, IMetaDataBroker, IDataBroker
    {
        int Add(string name, int alternativeTypeId, Syrofen.Support.Support.FieldDataType type);
        int Add(string name, int alternativeTypeId, Syrofen.Support.Support.FieldDataType type, bool serializeAsBinary);
        int GetId(string name, int alternativeTypeID);
        Syrofen.Support.Support.HmIDCollection GetSystemRecordFieldTypeIDs(int alternativeTypeID);
        int GetAlternativeTypeID(int fieldTypeId);
        bool Exists(int fieldTypeID, int alternativeTypeID);
        bool Exists(string fieldTypeName, int alternativeTypeID);
        /// <summary>
        /// Unlike the plain Add overloads, this one also takes an enumerated type member ID and a
        /// collection attribute parent ID.
        /// </summary>
        int AddEnumeratedMemberFieldType(string name, int alternativeTypeId, Syrofen.Support.Support.FieldDataType type, int enumeratedTypeMemberID, int collectionAttributeParentID, bool serializeAsBinary);
        int AddFieldTypeForCollection(string name, int alternativeTypeID, Syrofen.Support.Support.FieldDataType type, int collectionAttributeParentID);
        string GetTableName(int fieldTypeId);
    }
    /// <summary>
    /// Begin, commit and rollback take no arguments, so any transaction state lives inside the
    /// implementing connection.
    /// </summary>
    public interface ITransactionalDataConnection
    {
        void BeginTransaction();
        void CommitTransaction();
        void RollbackTransaction();
    }
    /// <summary>
    /// Elements are linked by parent ID. BaseIDs is scoped by a domain data set ID, while ChildIDs
    /// and ChildCount take an element ID.
    /// </summary>
    public interface ITreeElementManagerDataBroker : IModelingElementManagerDataBroker, IModelingElementDataBroker, IDataBroker
    {
        void SetParentID(int elementID, int parentID);
        int GetParentID(int elementID);
        Syrofen.Support.Support.HmIDCollection BaseIDs(int domainDataSetID);
        Syrofen.Support.Support.HmIDCollection ChildIDs(int elementID);
        int ChildCount(int elementID);
    }
    /// <summary>
    /// Unlike the element broker, ChildIDs here takes a recursive flag, and a base parent lookup
    /// sits beside the direct one.
    /// </summary>
    public interface ITreeElementTypeDataBroker : ITypeDataBroker
    {
        int GetParentID(int elementTypeID);
        int GetBaseParentID(int elementTypeID);
        void SetParentID(int elementTypeID, int parentID);
        Syrofen.Support.Support.HmIDCollection ChildIDs(int elementTypeID, bool recursive);
    }
    public interface ITypeDataBroker : IMetaDataBroker, IDataBroker
    {
        string GetLabel(int id);
        void SetLabel(int id, string label);
        string GetName(int id);
        void SetName(int id, string name);
        string GetNotes(int id);
        void SetNotes(int id, string name);
        bool IsValidName(string name);
        void Delete(int id);
        bool IsStandardType(int id);
    }
    /// <summary>
    /// Kept apart from ITypeDataBroker, so only brokers that implement it can renumber a type from
    /// oldId to newId.
    /// </summary>
    public interface ITypeDataBrokerUpdatable
    {
        void SetID(int oldId, int newId);
    }
    public delegate void SchemaVersionEventHandler(object sender, SchemaVersionEventArgs args);
    /// <summary>
    /// Holds schema property keys as constants only; the struct carries no instance state.
    /// </summary>
    public struct StandardSchemaProperties
    {
        public const string MainNumericalEngineTypeName = "HMIMainNumericalEngineTypeName";
        public const string MainTextResourceAssemblyName = "HMIMainTextResourceAssemblyName";
    }
    public delegate void SubDomainDataSetTypeMergeEventHandler(object sender, SubDomainDataSetTypeMergeEventArgs args);
}
