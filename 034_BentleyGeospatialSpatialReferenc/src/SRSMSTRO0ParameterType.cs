using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// MSTRO0 parameter built on the generic double base. This class fixes only the parameter ID.
    /// </summary>
    public class SRSMSTRO0ParameterType : SRSGenericDoubleParameterType
        {
        /// <summary>
        /// Use the same ID as the parameterless constructor, so both creation paths describe the
        /// same parameter.
        /// </summary>
        public SRSMSTRO0ParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO0, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSMSTRO0ParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO0)
            {
            }
        }
    }
