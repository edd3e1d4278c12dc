/*
 * Sets up the Van der Grinten projection method. Every constructor forwards to the static
 * Construct, which assigns the method ID, marks the method reversible and registers its parameter
 * types in the order origin latitude, origin longitude, false easting. When the default flag is
 * true, Construct creates a zero-valued default from each registered type reference and adds them
 * in the same order. Otherwise the method ends with types and no defaults.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{

/// <summary>
/// Projection method for Van der Grinten. It registers three parameter types: latitude and
/// longitude of natural origin, and false easting.
/// </summary>
public class SRSVanDerGrintenMethod : SRSCartographicProjectionMethod
    {
    /// <summary>
    /// Passes no provider or factory; the flag alone decides whether the three zero defaults are
    /// added.
    /// </summary>
    public SRSVanDerGrintenMethod (bool defaultParameters)
        {
        SRSVanDerGrintenMethod.Construct (this, null, null, defaultParameters);
        }

    /// <summary>
    /// Full form of the constructor; each of the other constructors is this call with some
    /// arguments fixed to null or false.
    /// </summary>
    public SRSVanDerGrintenMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
                                   IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
        SRSVanDerGrintenMethod.Construct (this, paramTypeProvider, objectFactory, defaultParameters);
        }

    /// <summary>
    /// Defaults are off, so only the three parameter types are registered.
    /// </summary>
    public SRSVanDerGrintenMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                                   IOgcSRSObjectFactory objectFactory)
        {
        SRSVanDerGrintenMethod.Construct (this, paramTypeProvider, objectFactory, false);
        }

    /// <summary>
    /// Passes null for the factory to GetParameterType; defaults are off, so CreateParameter is not
    /// reached.
    /// </summary>
    public SRSVanDerGrintenMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
        SRSVanDerGrintenMethod.Construct (this, paramTypeProvider, null, false);
        }

    /// <summary>
    /// Registers the three types with no provider, no factory and no defaults.
    /// </summary>
    public SRSVanDerGrintenMethod ()
        {
        SRSVanDerGrintenMethod.Construct (this, null, null, false);
        }

    /// <summary>
    /// Static, so any IOgcCartographicProjectionMethod can be configured this way. A null method
    /// throws NullReferenceException at the first call. An instance that is not an
    /// IOgcTransformationMethod throws InvalidCastException at the cast below, after the ID has
    /// been set.
    /// </summary>
    public static void Construct (IOgcCartographicProjectionMethod method,
                                  ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                                  IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
        method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.VanDerGrinten);

        ((IOgcTransformationMethod) method).SetReversible (true);

        //================================================
        // OgcCartographicProjectionParameterTypeID 4
        IOgcCartographicProjectionParameterType latitudeOfNaturalOriginParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);

        // Each fetched type is kept in a local because the default block creates its default from
        // that same reference.
        method.AddParameterType (latitudeOfNaturalOriginParameterType);

        //================================================
        // OgcCartographicProjectionParameterTypeID 3
        IOgcCartographicProjectionParameterType longitudeOfNaturalOriginParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
    
        method.AddParameterType (longitudeOfNaturalOriginParameterType);

        //================================================
        // OgcCartographicProjectionParameterTypeID 1
        IOgcCartographicProjectionParameterType falseEastingParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
    
        method.AddParameterType (falseEastingParameterType);

        //================================================

        if (defaultParameters)
            {
            // Runs only when defaults are requested. All three values are zero, which puts the
            // natural origin at latitude zero and longitude zero with no easting offset.
            IOgcCartographicProjectionParameter latitudeOfNaturalOriginParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, latitudeOfNaturalOriginParameterType, 0);

            method.AddDefaultParameter (latitudeOfNaturalOriginParameter);

            IOgcCartographicProjectionParameter longitudeOfNaturalOriginParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, longitudeOfNaturalOriginParameterType, 0);

            method.AddDefaultParameter (longitudeOfNaturalOriginParameter);

            IOgcCartographicProjectionParameter falseEastingParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, falseEastingParameterType, 0);

            method.AddDefaultParameter (falseEastingParameter);
            }
        }

    public static IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
        {
        return null;
        }
    }

} // namespace Bentley.Geospatial.SpatialReferenceSystems
