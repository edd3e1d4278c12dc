namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// ISRSDictionaryBasedWKTConverter Interface Summary.
    /// </summary>
    /// <remarks> 
    /// The interface defines methods that allow the convertion to and from WKT 
    /// using a dictionary.The keyword used during convertion will indeed may be different
    /// if the dictionnary is from EPSG or Oracle for instance.
    /// </remarks>
    public interface ISRSDictionaryBasedWKTConverter : ISRSWKTConverter
    {
        /// <summary>
        /// Returns the dictionnary used in this convertion process.
        /// </summary>
        ISRSDictionary GetDictionary();
    }
}
