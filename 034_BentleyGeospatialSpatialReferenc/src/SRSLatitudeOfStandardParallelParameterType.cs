using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Latitude of standard parallel parameter built on the generic latitude base. This class only
    /// picks the ID, and the base handles everything else.
    /// </summary>
    public class SRSLatitudeOfStandardParallelParameterType : SRSGenericLatitudeParameterType
        {
        /// <summary>
        /// Keep this ID identical to the one in the parameterless constructor, or the two creation
        /// paths will produce different parameters.
        /// </summary>
        public SRSLatitudeOfStandardParallelParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSLatitudeOfStandardParallelParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel)
            {
            }
        }
    }
