using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Longitude of origin parameter built on the generic longitude base. Only the parameter ID is
    /// decided in this class.
    /// </summary>
    public class SRSLongitudeOfOriginParameterType : SRSGenericLongitudeParameterType
        {
        /// <summary>
        /// Must pass the same LongitudeOfOrigin ID as the parameterless constructor, so both
        /// creation paths agree.
        /// </summary>
        public SRSLongitudeOfOriginParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_origin, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSLongitudeOfOriginParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_origin)
            {
            }
        }
    }
