using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// A1 parameter built on the generic double base. Only the parameter ID is set here.
    /// </summary>
    public class SRSA1ParameterType : SRSGenericDoubleParameterType
        {
        /// <summary>
        /// Keep this ID identical to the parameterless constructor's, so both creation paths yield
        /// one parameter.
        /// </summary>
        public SRSA1ParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.A1, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSA1ParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.A1)
            {
            }
        }
    }
