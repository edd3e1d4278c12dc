/*
 * Sets up the equidistant cylindrical projection method. Each constructor delegates to the static
 * Construct, which sets the method ID, marks it reversible and registers four parameter types:
 * origin latitude, origin longitude, false easting and latitude of standard parallel. Each type is
 * fetched through SRSCartographicProjectionParameter.GetParameterType with whatever provider and
 * factory the caller supplied, or null. If the default flag is set, Construct then creates a
 * zero-valued default from each fetched type and adds the defaults in the same order.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{

/// <summary>
/// Declares no fields; its setup is whatever Construct registers on this instance.
/// </summary>
public class SRSEquidistantCylindricalMethod : SRSCartographicProjectionMethod
    {
    /// <summary>
    /// Passes no provider or factory; the flag alone controls the four zero defaults.
    /// </summary>
    public SRSEquidistantCylindricalMethod (bool defaultParameters)
        {
        SRSEquidistantCylindricalMethod.Construct (this, null, null, defaultParameters);
        }

    /// <summary>
    /// Full form of the constructor; each of the other constructors is this call with some
    /// arguments fixed to null or false.
    /// </summary>
    public SRSEquidistantCylindricalMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
                                            IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
        SRSEquidistantCylindricalMethod.Construct (this, paramTypeProvider, objectFactory, defaultParameters);
        }

    /// <summary>
    /// Defaults are off, so the method ends with four types and no default values.
    /// </summary>
    public SRSEquidistantCylindricalMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                                            IOgcSRSObjectFactory objectFactory)
        {
        SRSEquidistantCylindricalMethod.Construct (this, paramTypeProvider, objectFactory, false);
        }

    /// <summary>
    /// Passes null for the factory to GetParameterType; CreateParameter is not reached, because
    /// defaults are off.
    /// </summary>
    public SRSEquidistantCylindricalMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
        SRSEquidistantCylindricalMethod.Construct (this, paramTypeProvider, null, false);
        }

    /// <summary>
    /// Registers the types with no provider, no factory and no defaults.
    /// </summary>
    public SRSEquidistantCylindricalMethod ()
        {
        SRSEquidistantCylindricalMethod.Construct (this, null, null, false);
        }

    /// <summary>
    /// Static, so it can set up any IOgcCartographicProjectionMethod. A null method throws
    /// NullReferenceException at the first call. An instance that is not an
    /// IOgcTransformationMethod throws InvalidCastException at the cast below, after the ID is
    /// already set.
    /// </summary>
    public static void Construct (IOgcCartographicProjectionMethod method,
                                  ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                                  IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
        method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.EquidistantCylindrical);

        ((IOgcTransformationMethod) method).SetReversible (true);

        //================================================
        // OgcCartographicProjectionParameterTypeID 4
        IOgcCartographicProjectionParameterType latitudeOfNaturalOriginParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);

        // Registration order is origin latitude, origin longitude, false easting, then standard
        // parallel, and the default block mirrors that order.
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
        // OgcCartographicProjectionParameterTypeID 16
        IOgcCartographicProjectionParameterType standardParallel1ParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel);
    
        // This type is requested by the single Latitude_of_standard_parallel ID, not by a first or
        // second parallel ID.
        method.AddParameterType (standardParallel1ParameterType);

        //================================================

        if (defaultParameters)
            {
            // Runs only when defaults are requested. Every default is created from the type
            // reference registered above, so no default can exist for an unregistered type.
            IOgcCartographicProjectionParameter latitudeOfNaturalOriginParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, latitudeOfNaturalOriginParameterType, 0);

            method.AddDefaultParameter (latitudeOfNaturalOriginParameter);

            IOgcCartographicProjectionParameter longitudeOfNaturalOriginParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, longitudeOfNaturalOriginParameterType, 0);

            method.AddDefaultParameter (longitudeOfNaturalOriginParameter);

            IOgcCartographicProjectionParameter falseEastingParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, falseEastingParameterType, 0);

            method.AddDefaultParameter (falseEastingParameter);

            // The standard parallel also defaults to zero, the same value as the origin latitude
            // default.
            IOgcCartographicProjectionParameter standardParallel1Parameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, standardParallel1ParameterType, 0);

            method.AddDefaultParameter (standardParallel1Parameter);
            }
        }

    public static IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
        {
        return null;
        }
    }

} // namespace Bentley.Geospatial.SpatialReferenceSystems
