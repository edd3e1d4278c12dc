using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Y scale parameter built on the generic scale base. Only the parameter ID is chosen here.
    /// </summary>
    public class SRSYScaleParameterType : SRSGenericScaleParameterType
        {
        /// <summary>
        /// Keep this ID the same as in the parameterless constructor, so both creation paths
        /// describe one parameter.
        /// </summary>
        public SRSYScaleParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.YScale, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSYScaleParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.YScale)
            {
            }
        }
    }
