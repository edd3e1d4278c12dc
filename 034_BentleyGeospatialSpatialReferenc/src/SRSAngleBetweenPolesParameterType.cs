using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Angle between poles parameter built on the generic angle base. This class decides only the
    /// parameter ID.
    /// </summary>
    public class SRSAngleBetweenPolesParameterType : SRSGenericAngleParameterType
        {
        /// <summary>
        /// Must match the ID in the parameterless constructor, so factory-built and
        /// reflection-built instances agree.
        /// </summary>
        public SRSAngleBetweenPolesParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Angle_between_poles, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSAngleBetweenPolesParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Angle_between_poles)
            {
            }
        }
    }
