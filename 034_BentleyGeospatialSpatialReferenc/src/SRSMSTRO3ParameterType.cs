using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// MSTRO3 parameter built on the generic double base. This class fixes only the parameter ID.
    /// </summary>
    public class SRSMSTRO3ParameterType : SRSGenericDoubleParameterType
        {
        /// <summary>
        /// Use the same ID as the parameterless constructor, so both creation paths describe the
        /// same parameter.
        /// </summary>
        public SRSMSTRO3ParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO3, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSMSTRO3ParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO3)
            {
            }
        }
    }
