namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// Enumeration defining the spatial comparison operations that are supported by ECSQL.
    /// </summary>
    /// <remarks>
    /// These operations work on a <see cref="Bentley.ECObjects.Schema.IECType"/> of Geometry.
    /// </remarks>
    public enum ECSpatialComparisonOperations
    {
        /// <summary>
        /// Returns true/selects where the IECProperty intersects with a supplied geometry
        /// </summary>
        SPATIALCOMP_Overlap = 1,
        /// <summary>
        /// Returns true/selects where the IECProperty is wholly contained by a given geometry
        /// </summary>
        SPATIALCOMP_Contains,
        /// <summary>
        /// Returns true/selects where the IECProperty does not intersect a given geometry
        /// </summary>
        SPATIALCOMP_Void
    }
}
