using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Geoid separation parameter built on the generic height base. This class only chooses the
    /// parameter ID.
    /// </summary>
    public class SRSGeoidSeparationParameterType : SRSGenericHeightParameterType
        {
        /// <summary>
        /// Pass the same GeoidSeparation ID as the parameterless constructor, so factory-built and
        /// reflection-built instances match.
        /// </summary>
        public SRSGeoidSeparationParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Geoid_separation, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSGeoidSeparationParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Geoid_separation)
            {
            }
        }
    }
