using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Angle between the pole and the 1st standard parallel, built on the generic angle base. This
    /// class decides only the parameter ID.
    /// </summary>
    public class SRSAngleBetweenPoleAnd1stStdParallelParameterType : SRSGenericAngleParameterType
        {
        /// <summary>
        /// Must match the ID in the parameterless constructor, so factory-built and
        /// reflection-built instances agree.
        /// </summary>
        public SRSAngleBetweenPoleAnd1stStdParallelParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Angle_between_pole_and_1st_std_parallel, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSAngleBetweenPoleAnd1stStdParallelParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Angle_between_pole_and_1st_std_parallel)
            {
            }
        }
    }
