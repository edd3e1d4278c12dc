namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using Bentley.EngineeringContent.Schema;
    using Bentley.EngineeringContent.Geometry;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects;
    using Bentley.Geospatial.Support;
    using Bentley.EngineeringContent.Utility;

    /// <summary>
    /// Catalog.Schema.Table Interface.
    /// </summary>
    public interface IECTableName
    {
        /// <summary>
        /// Gets the Table name.
        /// </summary>
        string Table { get; }

        /// <summary>
        /// Gets the Schema name.
        /// </summary>
        string Schema { get; }

        /// <summary>
        /// Gets the Catalog name.
        /// </summary>
        string Catalog { get; }
}
}
