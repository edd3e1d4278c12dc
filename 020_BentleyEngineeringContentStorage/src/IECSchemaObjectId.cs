namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using Bentley.ECObjects.Schema;

    /// <summary>
    /// Names one database object (a table or a view) by its owner, type and names.
    /// </summary>
    public interface IECSchemaObjectId
    {
        string Owner { get; }
        string ObjectType { get; }
        IECNamed Name { get; }
        string NativeName { get; }
    }

    /// <summary>
    /// A database object that a session found, with what kind of geometry it holds.
    /// </summary>
    public interface IECSchemaObjectInfo : IECSchemaObjectId
    {
        bool HasVectorGeometry { get; }
        bool HasRasterGeometry { get; }
        bool IsTopological { get; }
    }

    /// <summary>A column's place in a unique constraint.</summary>
    public interface IECUniqueConstraintInfo : IECConstraintInfo
    {
    }

    /// <summary>A column's place in the primary key.</summary>
    public interface IECPrimaryKeyInfo : IECUniqueConstraintInfo
    {
    }
}
