using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Latitude of 1st point parameter built on the generic latitude base. This class fixes only
    /// the parameter ID.
    /// </summary>
    public class SRSLatitudeOf1stPointParameterType : SRSGenericLatitudeParameterType
        {
        /// <summary>
        /// Use the same ID as the parameterless constructor, so factory-built and reflection-built
        /// instances match.
        /// </summary>
        public SRSLatitudeOf1stPointParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_point, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSLatitudeOf1stPointParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_point)
            {
            }
        }
    }
