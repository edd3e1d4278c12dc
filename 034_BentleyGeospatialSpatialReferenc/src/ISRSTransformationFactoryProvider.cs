namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Provides access to coordinate transformation factories.
    /// </summary>
    /// <remarks>
    /// This interface MUST be thread safe.
    /// </remarks>
    public interface ISRSTransformationFactoryProvider
    {
        /// <summary>
        /// Returns the coordinate transformation factory associated with this provider.
        /// </summary>
        ISRSCoordinateTransformationFactory GetCoordinateTransformationFactory();  
    }
}
