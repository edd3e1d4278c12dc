using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Normal latitude parameter built on the generic latitude base. This class decides only the
    /// parameter ID.
    /// </summary>
    public class SRSNormalLatitudeParameterType : SRSGenericLatitudeParameterType
        {
        /// <summary>
        /// Must match the ID in the parameterless constructor, so factory-built and
        /// reflection-built instances agree.
        /// </summary>
        public SRSNormalLatitudeParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Normal_latitude, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSNormalLatitudeParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Normal_latitude)
            {
            }
        }
    }
