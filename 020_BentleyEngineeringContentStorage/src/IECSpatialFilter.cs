namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using Bentley.ECObjects;
    using Bentley.Ogc.Geometry;
    using Bentley.EngineeringContent.Schema;
    using Bentley.EngineeringContent.Geometry;
    using Bentley.EngineeringContent.SelectionCriteria;

    /// <summary>
    /// Spatial filtering support for SQL queries.
    /// </summary>
    public interface IECSpatialFilter : ICloneable, IECDump
    {
        /// <summary>
        /// Gets or sets the name of the table's spatial column to base this filter upon.
        /// </summary>
        string SpatialColumn { get; set; }

        /// <summary>
        /// Gets or sets the actual comparison operator.
        /// </summary>
        ECSpatialComparisonOperations SpatialComparisonOperator { get; set; }

        /// <summary>
        /// Gets or sets the reference geometry (or axis-aligned bounding-box) to restrict a query's result by.
        /// </summary>
        IOgcCurveRing ReferenceGeometry { get; set; }
    }
}
