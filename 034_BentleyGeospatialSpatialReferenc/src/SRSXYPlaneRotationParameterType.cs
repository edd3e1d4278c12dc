using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// XY plane rotation parameter built on the generic angle base. This class supplies only the
    /// parameter ID.
    /// </summary>
    public class SRSXYPlaneRotationParameterType : SRSGenericAngleParameterType
        {
        /// <summary>
        /// Must pass the same XYPlaneRotation ID as the parameterless constructor, so both creation
        /// paths agree.
        /// </summary>
        public SRSXYPlaneRotationParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.XYPlaneRotation, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSXYPlaneRotationParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.XYPlaneRotation)
            {
            }
        }
    }
