using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Longitude of pole A parameter built on the generic longitude base. This class decides only
    /// the parameter ID.
    /// </summary>
    public class SRSLongitudeOfPoleAParameterType : SRSGenericLongitudeParameterType
        {
        /// <summary>
        /// Must match the ID in the parameterless constructor, so factory-built and
        /// reflection-built instances agree.
        /// </summary>
        public SRSLongitudeOfPoleAParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_pole_A, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSLongitudeOfPoleAParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_pole_A)
            {
            }
        }
    }
