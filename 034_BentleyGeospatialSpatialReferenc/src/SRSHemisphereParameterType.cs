using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    public partial class SRSHemisphereParameterType : SRSCartographicProjectionParameterType
        {
        public SRSHemisphereParameterType (IOgcSRSObjectFactory objectFactory) 
            {
            // Both constructors defer to Construct, so all setup lives in one place and is the
            // same for both creation paths.
            Construct (this, objectFactory);
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSHemisphereParameterType ()
            {
            // Passes null as the factory, matching the parameterless constructors of the other
            // parameter kinds.
            Construct (this, null);
            }
        }
    }
