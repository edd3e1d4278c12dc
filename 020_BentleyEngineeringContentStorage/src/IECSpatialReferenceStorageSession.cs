namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Extension of IECRelationalStorageSession that supports Spatial Reference 
    /// 
    /// </summary>
    public interface IECSpatialReferenceStorageSession : IECRelationalStorageSession
    {
         /// <summary>
        /// Tests whether this spatial reference supports Circular Arcs
        /// </summary>
        /// <param name="spatialReferenceID">The spatial reference SRID to test.</param>
        /// <returns>True if the spatial reference supports circular arcs.</returns>
        bool SupportsCircularArcsForSpatialReference(string spatialReferenceID);

        /// <summary>
        /// Tests whether this spatial reference supports Elliptical Arcs
        /// </summary>
        /// <param name="spatialReferenceID">The spatial reference SRID to test.</param>
        /// <returns>True if the spatial reference supports elliptical arcs.</returns>
        bool SupportsEllipticalArcsForSpatialReference(string spatialReferenceID);
    
        /// <summary>
        /// Tests whether this spatial reference supports B-Spline Curves.
        /// </summary>
        /// <param name="spatialReferenceID">The spatial reference SRID to test.</param>
        /// <returns>True if the spatial reference supports B-Spline Curves.</returns>
        bool SupportsBSplineCurvesForSpatialReference(string spatialReferenceID);
    }
}
