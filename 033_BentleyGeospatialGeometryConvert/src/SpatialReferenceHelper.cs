using System.Linq;
using Bentley.Geospatial.SpatialReferenceSystems;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;
using TBSpatialReferenceSystems = Bentley.Geospatial.SpatialReferenceSystems;

namespace Bentley.Geospatial.GeometryConvert
{
    /// <summary>
    ///  Helper used to convert SRS from string or geometry in specified SRS. 
    /// </summary>
    public class SpatialReferenceHelper
    {
        /// <summary>
        ///     Constructor for the class SpatialReferenceHelper
        /// </summary>
        public SpatialReferenceHelper() {}

        /// <summary>
        /// Return GML Spatial Reference from internal string Key.
        /// </summary>
        /// <param name="key">GML Spatial Reference string Key.</param>
        public IOgcCoordinateReferenceSystem GetSRS(string key)
        {
            // The dictionary comes from the shared Instance(), so every helper looks up systems in
            // the same cache.
            SRSCachedDictionary cachedDictionary = SRSCachedDictionary.Instance();
            // The result is returned unchecked, so callers must handle whatever the cache gives
            // for an unknown or null key.
            IOgcCoordinateReferenceSystem result = cachedDictionary.GetCoordinateReferenceSystem(key);

            return result;
        }

        /// <summary>
        /// Transform GML geometry.
        /// </summary>
        /// <param name="sourceGeometry">GML input geometry to be transformed.</param>
        /// <param name="targetSRS">GML spatial reference used to transform geometry.</param>
        public IOgcGeometry TransformGeometry(IOgcGeometry sourceGeometry, IOgcSpatialReference targetSRS)
        {
            // The trailing 0 is passed as given to GetOgcGeometryInSpatialReference; its meaning
            // is set by GeometryConverter, so check that method before changing it.
            IOgcGeometry result = GeometryConverter.GetOgcGeometryInSpatialReference(sourceGeometry, targetSRS, 0);

            return result;
        }
    }
}
