using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// X scale parameter built on the generic scale base. Only the parameter ID is chosen here.
    /// </summary>
    public class SRSXScaleParameterType : SRSGenericScaleParameterType
        {
        /// <summary>
        /// Keep this ID the same as in the parameterless constructor, so both creation paths
        /// describe one parameter.
        /// </summary>
        public SRSXScaleParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.XScale, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSXScaleParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.XScale)
            {
            }
        }
    }
