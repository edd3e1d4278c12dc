/*
 * Provides the constructors of the UTM zoned-system projection method. Each one passes this
 * instance to the static Construct. Arguments a constructor does not take are sent as null for the
 * provider or factory and false for the default flag.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{

public partial class SRSUTMZonedSystemMethod : SRSCartographicProjectionMethod
    {
    /// <summary>
    /// Only the flag is supplied; provider and factory reach Construct as null.
    /// </summary>
    public SRSUTMZonedSystemMethod (bool defaultParameters)
        {
        SRSUTMZonedSystemMethod.Construct (this, null, null, defaultParameters);
        }

    /// <summary>
    /// Full form of the constructor; each of the other constructors is this call with some
    /// arguments fixed to null or false.
    /// </summary>
    public SRSUTMZonedSystemMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
                                    IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
        SRSUTMZonedSystemMethod.Construct (this, paramTypeProvider, objectFactory, defaultParameters);
        }

    /// <summary>
    /// Passes false for the flag along with the given provider and factory.
    /// </summary>
    public SRSUTMZonedSystemMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                                    IOgcSRSObjectFactory objectFactory)
        {
        SRSUTMZonedSystemMethod.Construct (this, paramTypeProvider, objectFactory, false);
        }

    /// <summary>
    /// Passes null for the factory and false for the flag.
    /// </summary>
    public SRSUTMZonedSystemMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
        SRSUTMZonedSystemMethod.Construct (this, paramTypeProvider, null, false);
        }

    /// <summary>
    /// Passes null for both provider and factory and false for the flag.
    /// </summary>
    public SRSUTMZonedSystemMethod ()
        {
        SRSUTMZonedSystemMethod.Construct (this, null, null, false);
        }

    public static IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
        {
        return null;
        }
    }

} // namespace Bentley.Geospatial.SpatialReferenceSystems
