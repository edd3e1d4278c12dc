using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Latitude of 2nd point parameter built on the generic latitude base. This class fixes only
    /// the parameter ID.
    /// </summary>
    public class SRSLatitudeOf2ndPointParameterType : SRSGenericLatitudeParameterType
        {
        /// <summary>
        /// Use the same ID as the parameterless constructor, so factory-built and reflection-built
        /// instances match.
        /// </summary>
        public SRSLatitudeOf2ndPointParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_point, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSLatitudeOf2ndPointParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_point)
            {
            }
        }
    }
