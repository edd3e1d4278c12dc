/*
 * Configures the Homolsine projection method through constructors that all delegate to the static
 * Construct. Construct sets the method ID, marks the method reversible, and fetches and registers
 * four parameter types through SRSCartographicProjectionParameter.GetParameterType. It then
 * creates default parameters from those same type references with
 * SRSCartographicProjectionParameter.CreateParameter. The origin and false-easting defaults sit
 * inside the test of the default flag.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{

/// <summary>
/// Projection method for Homolsine. It registers origin latitude and longitude, false easting and
/// scale factor at natural origin.
/// </summary>
public class SRSHomolsineMethod : SRSCartographicProjectionMethod
    {
    /// <summary>
    /// Passes no provider or factory; the flag decides whether the conditional block of zero
    /// defaults runs.
    /// </summary>
    public SRSHomolsineMethod (bool defaultParameters)
        {
        SRSHomolsineMethod.Construct (this, null, null, defaultParameters);
        }

    /// <summary>
    /// Full form of the constructor; each of the other constructors is this call with some
    /// arguments fixed to null or false.
    /// </summary>
    public SRSHomolsineMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
                               IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
        SRSHomolsineMethod.Construct (this, paramTypeProvider, objectFactory, defaultParameters);
        }

    /// <summary>
    /// Passes false, so the conditional block of zero-valued defaults is skipped.
    /// </summary>
    public SRSHomolsineMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                               IOgcSRSObjectFactory objectFactory)
        {
        SRSHomolsineMethod.Construct (this, paramTypeProvider, objectFactory, false);
        }

    /// <summary>
    /// Passes null for the factory; that null reaches both GetParameterType and CreateParameter.
    /// </summary>
    public SRSHomolsineMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
        SRSHomolsineMethod.Construct (this, paramTypeProvider, null, false);
        }

    /// <summary>
    /// Passes null provider, null factory and a false flag.
    /// </summary>
    public SRSHomolsineMethod ()
        {
        SRSHomolsineMethod.Construct (this, null, null, false);
        }

    /// <summary>
    /// Static, so any IOgcCartographicProjectionMethod can be configured this way. The explicit
    /// cast below throws InvalidCastException when the instance is not also an
    /// IOgcTransformationMethod, and at that point the ID has already been set.
    /// </summary>
    public static void Construct (IOgcCartographicProjectionMethod method,
                                  ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                                  IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
        method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Homolsine);

        ((IOgcTransformationMethod) method).SetReversible (true);

        //================================================
        // OgcCartographicProjectionParameterTypeID 4
        IOgcCartographicProjectionParameterType latitudeOfNaturalOriginParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);

        // Types are registered as origin latitude, origin longitude, false easting, then scale
        // factor at natural origin.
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
        // OgcCartographicProjectionParameterTypeID 82
        IOgcCartographicProjectionParameterType scaleFactorAtNaturalOriginParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin);
    
        // The scale-factor type is kept in a local because a default parameter is later built from
        // this same reference.
        method.AddParameterType (scaleFactorAtNaturalOriginParameterType);

        //================================================

        if (defaultParameters)
            {
            // Inside this block each default is zero. With defaults the natural origin is at
            // latitude zero and longitude zero, and false easting adds no offset.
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

        IOgcCartographicProjectionParameter scaleFactorAtNaturalOriginParameter = SRSCartographicProjectionParameter.CreateParameter (
            objectFactory, scaleFactorAtNaturalOriginParameterType, 1);

        method.AddDefaultParameter (scaleFactorAtNaturalOriginParameter);
        }

    public static IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
        {
        return null;
        }
    }

} // namespace Bentley.Geospatial.SpatialReferenceSystems
