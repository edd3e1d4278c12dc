namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Represents an abstract constraint information for a given table.
    /// </summary>
    /// <seealso cref="Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECColumnInfo"/>
    /// <seealso cref="Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECIndexInfo"/>
    /// <seealso cref="Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECForeignKeyInfo"/>
    public interface IECConstraintInfo
    {
		/// <summary>
		/// Gets or sets the constraint name
		/// </summary>
		string ConstraintName { get; set; }
		
        /// <summary>
        /// Gets or sets the order of the column in the constraint.
        /// </summary>
        int ColumnOrder { get; set; }
    }
}
