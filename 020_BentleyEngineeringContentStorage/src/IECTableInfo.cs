namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Fully qualified table name interface.
    /// </summary>
    /// <remarks> Defines an object that represents the tables supported by an ECDataStore</remarks>
    public interface IECTableInfo
    {
        /// <summary>
        /// Gets the Fully qualified table name.
        /// </summary>
        IECTableName Name { get; }

        /// <summary>
        /// Gets the table name.
        /// </summary>
        /// <remarks> The name of the table</remarks>
        string TableName { get; }

        /// <summary>
        /// Gets the privileges of the table.
        /// </summary>
        /// <remarks> The privileges of the table as defined by the ECPrivilege enumeration. </remarks>
        ECPrivilege Privileges { get; }

        /// <summary>
        /// Gets the columns of the table.
        /// </summary>
        /// <remarks> The array of IECColumnInfo that compose the columns of the table.</remarks>
        IECColumnInfo[] Columns { get; }

        /// <summary>
        /// Determines whether the table has a geometry column.
        /// </summary>
        /// <remarks> TRUE if the table has a geometry column, FALSE otherwise.</remarks>
        bool HasGeometry { get; }

        /// <summary>
        /// Determines whether the table has temporal version columns.
        /// </summary>
        /// <remarks> TRUE if the table has temporal version columns, FALSE otherwise.</remarks>
        bool HasValidTime { get; }

        /// <summary>
        /// Determines whether the table maintains a record of historical versions
        /// </summary>
        bool HasHistory { get; }

        /// <summary>
        /// Determines whether the table is read only.
        /// </summary>
        bool IsView { get; }
    }
}
