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
        /// Return the SRID of a spatial reference: the numeric key GetSRS looks it up by (its own key,
        /// else the first alias whose key is a number); 0 when it has none.
        /// </summary>
        public int GetSRID(IOgcCoordinateReferenceSystem srs)
        {
            int srid;
            if (null == srs)
                return 0;
            if (int.TryParse(srs.Key, out srid))
                return srid;
            for (uint index = 0; index < srs.CountAlias(); ++index)
            {
                Bentley.Ogc.IOgcIdentifier alias = srs.GetAlias(index);
                if (null != alias && int.TryParse(alias.Key, out srid))
                    return srid;
            }
            return 0;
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
