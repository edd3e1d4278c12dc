namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using Bentley.EngineeringContent.Schema;
    using Bentley.ECObjects;

    #region ECRelationalDataTypes
    /// <summary>
    /// ECRelationalDataTypes represents native datatypes for storage access and are exposed via ECProperties
    /// </summary>
    public enum ECRelationalDataTypes
    {
        /// <summary>
        /// A relational string type
        /// </summary>
        RELDATATYPE_String = 1,

        /// <summary>
        /// A relational integer type
        /// </summary>
        RELDATATYPE_Integer,

        /// <summary>
        /// A relational double type
        /// </summary>
        RELDATATYPE_Double,

        /// <summary>
        /// A relational date type
        /// </summary>
        RELDATATYPE_Date,

        /// <summary>
        /// A relational binary type
        /// </summary>
        RELDATATYPE_Binary,

        /// <summary>
        /// A relational geometry type
        /// </summary>
        RELDATATYPE_Geometry,

        /// <summary>
        /// A relational unsupported type
        /// </summary>
        RELDATATYPE_Unsupported,

        /// <summary>
        /// A relational unknown type
        /// </summary>
        RELDATATYPE_Unknown,

        /// <summary>
        /// A relational toplogy type.
        /// </summary>
        RELDATATYPE_TopoGeometry,

        /// <summary>
        /// A relational number list type (to be deprecated)
        /// </summary>
        RELDATATYPE_NumberList,

        /// <summary>
        /// A relational valid time period type
        /// </summary>
        RELDATATYPE_ValidTimePeriod,

        /// <summary>
        /// A relational raster geometry type (to be deprecated)
        /// </summary>
        RELDATATYPE_RasterGeometry,

        /// <summary>
        /// A relational large string type.
        /// </summary>
        RELDATATYPE_LargeString,

        /// <summary>
        /// A geography geometry type.
        /// </summary>
        RELDATATYPE_Geography,

        /// <summary>
        /// A linear geometric (units) type.
        /// </summary>
        RELDATATYPE_LengthGeometricProperty,

        /// <summary>
        /// A area geometric (units) type.
        /// </summary>
        RELDATATYPE_AreaGeometricProperty,

        /// <summary>
        /// An array-type.
        /// </summary>
        RELDATATYPE_Array,
    }

    #endregion

    /// <summary>
    /// Object that represents a column definition in a <see cref="Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECQueryDefinition">IECQuery</see>.
    /// </summary>
    public interface IECColumnDefinition : ICloneable, IECDump
    {
        /// <summary>
        /// Gets the qualified table name for this column definition.
        /// </summary>
        string TableName { get; }

        /// <summary>
        /// Gets the qualified column name for this column definition.
        /// </summary>
        string ColumnName { get; }

        /// <summary>
        /// Gets the relational datatype for this column definition.
        /// </summary>
        ECRelationalDataTypes DataType { get; }

        /// <summary>
        /// Gets the relational datatype of the actual element in an array for this column definition.
        /// </summary>
        ECRelationalDataTypes ElementType { get; }

        /// <summary>
        /// Gets the relational column type for this column definition.
        /// </summary>
        /// <remarks> The database column type will have different meanings across different database types
        /// used to represent the same data. For example, Oracle used the "NUMBER" data type to represent
        /// integers and doubles, but SQL Server used the "INT" data type to represent integers and "FLOAT" to
        /// represent doubles.</remarks>
        string ColumnType { get; }

        /// <summary>
        /// Returns a clone of the object.
        /// </summary>
        /// <returns>IECColumnDefinition</returns>
        IECColumnDefinition Clone();
    }
}
