/*
 * Sets up the New Zealand Map Grid projection method. Each constructor delegates to the static
 * Construct, which assigns the method ID, marks it reversible and registers four parameter types:
 * origin latitude, origin longitude, false easting and false northing. Types are fetched through
 * SRSCartographicProjectionParameter.GetParameterType with the supplied provider and factory,
 * which may be null. When the default flag is true, Construct adds a zero-valued default for each
 * type, in the same order, built from the fetched type references.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{

/// <summary>
/// Declares no fields; all of its configuration comes from Construct acting on this instance.
/// </summary>
public class SRSNewZealandMapGridMethod : SRSCartographicProjectionMethod
    {
    /// <summary>
    /// Passes no provider or factory; the flag alone decides whether four zero defaults are added.
    /// </summary>
    public SRSNewZealandMapGridMethod (bool defaultParameters)
        {
        SRSNewZealandMapGridMethod.Construct (this, null, null, defaultParameters);
        }

    /// <summary>
    /// Full form of the constructor; each of the other constructors is this call with some
    /// arguments fixed to null or false.
    /// </summary>
    public SRSNewZealandMapGridMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
                                       IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
        SRSNewZealandMapGridMethod.Construct (this, paramTypeProvider, objectFactory, defaultParameters);
        }

    /// <summary>
    /// Defaults are off, so only the four types are registered.
    /// </summary>
    public SRSNewZealandMapGridMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                                       IOgcSRSObjectFactory objectFactory)
        {
        SRSNewZealandMapGridMethod.Construct (this, paramTypeProvider, objectFactory, false);
        }

    /// <summary>
    /// Passes null for the factory to GetParameterType; defaults are off, so CreateParameter is
    /// never called.
    /// </summary>
    public SRSNewZealandMapGridMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
        SRSNewZealandMapGridMethod.Construct (this, paramTypeProvider, null, false);
        }

    /// <summary>
    /// Registers the four types with no provider, no factory and no defaults.
    /// </summary>
    public SRSNewZealandMapGridMethod ()
        {
        SRSNewZealandMapGridMethod.Construct (this, null, null, false);
        }

    /// <summary>
    /// Static, so the same setup applies to any IOgcCartographicProjectionMethod. A null method
    /// throws NullReferenceException at the first call. An instance that is not an
    /// IOgcTransformationMethod throws InvalidCastException at the cast below.
    /// </summary>
    public static void Construct (IOgcCartographicProjectionMethod method,
                                  ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                                  IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
        method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.NewZealandMapGrid);

        ((IOgcTransformationMethod) method).SetReversible (true);

        //================================================
        // OgcCartographicProjectionParameterTypeID 4
        IOgcCartographicProjectionParameterType latitudeOfNaturalOriginParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);

        // Order of registration is origin latitude, origin longitude, false easting, false
        // northing, and the defaults follow the same order.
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
        // OgcCartographicProjectionParameterTypeID 0
        IOgcCartographicProjectionParameterType falseNorthingParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
    
        method.AddParameterType (falseNorthingParameterType);

        //================================================

        if (defaultParameters)
            {
            // Runs only when defaults are requested. All four values are zero, and each is built
            // from the type reference registered above.
            IOgcCartographicProjectionParameter latitudeOfNaturalOriginParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, latitudeOfNaturalOriginParameterType, 0);

            method.AddDefaultParameter (latitudeOfNaturalOriginParameter);

            IOgcCartographicProjectionParameter longitudeOfNaturalOriginParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, longitudeOfNaturalOriginParameterType, 0);

            method.AddDefaultParameter (longitudeOfNaturalOriginParameter);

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
