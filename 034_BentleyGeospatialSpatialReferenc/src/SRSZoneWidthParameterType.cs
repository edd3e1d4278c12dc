using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Zone width parameter built on the generic angle base. This class only chooses the parameter
    /// ID and leaves the rest of the setup to that base.
    /// </summary>
    public class SRSZoneWidthParameterType : SRSGenericAngleParameterType
        {
        /// <summary>
        /// Pass the same ZoneWidth ID as the parameterless constructor, so factory-built and
        /// reflection-built instances describe one parameter.
        /// </summary>
        public SRSZoneWidthParameterType (IOgcSRSObjectFactory objectFactory) : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Zone_width, objectFactory)
            {
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSZoneWidthParameterType () : base (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Zone_width)
            {
            }
        }
    }
