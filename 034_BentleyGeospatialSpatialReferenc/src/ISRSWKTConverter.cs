namespace Bentley.Geospatial.SpatialReferenceSystems
{
    using Bentley.Ogc.SpatialReferenceSystems;

    /// <summary>
    /// Defines methods that are used to convert a Spatial Reference System object from Open GIS Dictionnaries
    /// to / from the WKT Open GIS Abstract Specifications.
    /// </summary>
    public interface ISRSWKTConverter
    {
        /// <summary>
        /// Creates the WKT Description defining the given Coordinate Reference System.
        /// </summary>
        /// <param name="coordinateReferenceSystem">The Coordinate Reference System to get the Description from.</param>
        /// <returns>A valid Well-Known Text (WKT) string when the conversion succeeds, null of string empty otherwise.</returns> 
        string CreateWKTFromCoordinateReferenceSystem(IOgcCoordinateReferenceSystem coordinateReferenceSystem);

        /// <summary>
        /// Creates a CoordinateReferenceSystem Object from the WKT Description.
        /// </summary>
        /// <param name="wkt">The Well-Known Text description to convert.</param>
        /// <returns>
        /// The coordinate reference system described by the WKT, null if an error occured.
        /// </returns>
        IOgcCoordinateReferenceSystem CreateCoordinateReferenceSystemFromWKT(string wkt);
    }
}
