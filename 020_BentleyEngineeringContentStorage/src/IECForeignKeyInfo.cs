namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Represents a foreign key constraint in a database.
    /// </summary>
    /// <seealso cref="Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECColumnInfo"/>
    /// <seealso cref="Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECTableInfo"/>
    public interface IECForeignKeyInfo : IECConstraintInfo
    {
        /// <summary>
        /// Represents whether the foreign key is composed of columns in the primary table
        /// (if dependent is set to true) or columns in the referenced table (if dependent is false)
        /// </summary>
        bool IsDependent { get; set; }

        /// <summary>
        /// Represents the Primary Key column of the Referenced table.
        /// </summary>
        IECColumnInfo TargetColumnInfo { get; set; }
    }
}
