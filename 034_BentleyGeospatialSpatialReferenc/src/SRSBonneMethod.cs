/*
 * Sets up the Bonne projection method. Every constructor forwards to the static Construct, which
 * assigns the authority-independent ID, marks the method reversible and registers four parameter
 * types: origin latitude, origin longitude, false easting and false northing. When the default
 * flag is true, Construct also adds a zero-valued default for each of those four types, built from
 * the type objects it has just fetched. Omitted constructor arguments reach Construct as null for
 * the provider or factory and false for the flag.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{

/// <summary>
/// Declares no fields; its setup consists of what Construct registers through the
/// IOgcCartographicProjectionMethod and IOgcTransformationMethod interfaces.
/// </summary>
public class SRSBonneMethod : SRSCartographicProjectionMethod
    {
    /// <summary>
    /// Passes no provider or factory; the flag decides whether the four zero defaults are added.
    /// </summary>
    public SRSBonneMethod (bool defaultParameters)
        {
        SRSBonneMethod.Construct (this, null, null, defaultParameters);
        }

    /// <summary>
    /// Full form of the constructor; each of the other constructors is this call with some
    /// arguments replaced by null or false.
    /// </summary>
    public SRSBonneMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
                           IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
        SRSBonneMethod.Construct (this, paramTypeProvider, objectFactory, defaultParameters);
        }

    /// <summary>
    /// Defaults are off, so only the four parameter types are registered.
    /// </summary>
    public SRSBonneMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                           IOgcSRSObjectFactory objectFactory)
        {
        SRSBonneMethod.Construct (this, paramTypeProvider, objectFactory, false);
        }

    /// <summary>
    /// Passes null for the factory to GetParameterType; defaults are off, so CreateParameter is not
    /// called.
    /// </summary>
    public SRSBonneMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
        SRSBonneMethod.Construct (this, paramTypeProvider, null, false);
        }

    /// <summary>
    /// Registers the four types with no provider, no factory and no defaults.
    /// </summary>
    public SRSBonneMethod ()
        {
        SRSBonneMethod.Construct (this, null, null, false);
        }

    /// <summary>
    /// Static, so it can configure any IOgcCartographicProjectionMethod instance. The cast to
    /// IOgcTransformationMethod below throws InvalidCastException if the instance does not
    /// implement that interface, and by then the ID has already been set.
    /// </summary>
    public static void Construct (IOgcCartographicProjectionMethod method,
                                  ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                                  IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
        method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Bonne);

        ((IOgcTransformationMethod) method).SetReversible (true);

        //================================================
        // OgcCartographicProjectionParameterTypeID 4
        IOgcCartographicProjectionParameterType latitudeOfNaturalOriginParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);

        // Types are registered in this order: origin latitude, origin longitude, false easting,
        // false northing. The default block adds values in the same order.
        method.AddParameterType (latitudeOfNaturalOriginParameterType);

        //================================================
        // OgcCartographicProjectionParameterTypeID 3
        IOgcCartographicProjectionParameterType longitudeOfCentralMeridianParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
    
        method.AddParameterType (longitudeOfCentralMeridianParameterType);

        //================================================
        // OgcCartographicProjectionParameterTypeID 1
        IOgcCartographicProjectionParameterType falseEastingParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
    
        // The false easting and false northing types are fetched by separate IDs, so each gets its
        // own registered type and default.
        method.AddParameterType (falseEastingParameterType);

        //================================================
        // OgcCartographicProjectionParameterTypeID 0
        IOgcCartographicProjectionParameterType falseNorthingParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
    
        method.AddParameterType (falseNorthingParameterType);

        //================================================

        if (defaultParameters)
            {
            // Runs only when defaults are requested. All four values are zero, so with defaults
            // the natural origin sits at longitude zero and latitude zero with no grid offset.
            IOgcCartographicProjectionParameter latitudeOfNaturalOriginParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, latitudeOfNaturalOriginParameterType, 0);

            method.AddDefaultParameter (latitudeOfNaturalOriginParameter);

            IOgcCartographicProjectionParameter longitudeOfCentralMeridianParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, longitudeOfCentralMeridianParameterType, 0);

            method.AddDefaultParameter (longitudeOfCentralMeridianParameter);

            IOgcCartographicProjectionParameter falseEastingParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, falseEastingParameterType, 0);

            method.AddDefaultParameter (falseEastingParameter);

            IOgcCartographicProjectionParameter falseNorthingParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, falseNorthingParameterType, 0);

            method.AddDefaultParameter (falseNorthingParameter);
            }
        }

    public static IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
        {
        return null;
        }
    }

} // namespace Bentley.Geospatial.SpatialReferenceSystems
