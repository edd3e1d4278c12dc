/*
 * Defines the bipolar conic projection method by giving it an authority-independent ID, marking it
 * reversible and registering nine parameter types, each optionally paired with a default value.
 * Every constructor forwards to the static Construct, which does all the work. The constructors
 * differ only in which of the parameter-type provider, object factory and default flag they pass;
 * an omitted argument becomes null or false. Construct fetches each parameter type through the
 * shared SRSCartographicProjectionParameter.GetParameterType helper. Then, only when defaults are
 * requested, it builds a default parameter from each fetched type, so every type must be resolved
 * before any default can be created.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{

/// <summary>
/// Declares no fields of its own; all of its setup is what Construct registers on it through the
/// projection-method interface. Passing this to Construct compiles only because
/// SRSCartographicProjectionMethod can be used as an IOgcCartographicProjectionMethod. The cast
/// inside Construct also needs the instance to be an IOgcTransformationMethod at run time.
/// </summary>
public class SRSBipolarConicMethod : SRSCartographicProjectionMethod
    {
    /// <summary>
    /// Passes neither a provider nor a factory, so the flag alone decides whether the nine default
    /// parameters are added.
    /// </summary>
    public SRSBipolarConicMethod (bool defaultParameters)
        {
        SRSBipolarConicMethod.Construct (this, null, null, defaultParameters);
        }

    /// <summary>
    /// Full form of the constructor: each of the other constructors is this call with some
    /// arguments fixed to null or false.
    /// </summary>
    public SRSBipolarConicMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
                                  IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
        SRSBipolarConicMethod.Construct (this, paramTypeProvider, objectFactory, defaultParameters);
        }

    /// <summary>
    /// Same as the full form with defaults turned off, so only the nine parameter types are
    /// registered.
    /// </summary>
    public SRSBipolarConicMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                                  IOgcSRSObjectFactory objectFactory)
        {
        SRSBipolarConicMethod.Construct (this, paramTypeProvider, objectFactory, false);
        }

    /// <summary>
    /// Passes null for the factory to GetParameterType. CreateParameter is not reached here,
    /// because the default flag is false.
    /// </summary>
    public SRSBipolarConicMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
        SRSBipolarConicMethod.Construct (this, paramTypeProvider, null, false);
        }

    /// <summary>
    /// Registers the parameter types with no provider, no factory and no defaults.
    /// </summary>
    public SRSBipolarConicMethod ()
        {
        SRSBipolarConicMethod.Construct (this, null, null, false);
        }

    /// <summary>
    /// Static, so the same setup can be applied to any IOgcCartographicProjectionMethod, not only a
    /// new SRSBipolarConicMethod. A null method fails with NullReferenceException at the first
    /// call. A method that is not also an IOgcTransformationMethod makes the cast below throw
    /// InvalidCastException after the ID is set but before any parameter type is added.
    /// </summary>
    public static void Construct (IOgcCartographicProjectionMethod method,
                                  ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                                  IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
        // The ID is set before the reversible flag and the parameter types, so a failed cast still
        // leaves the ID in place.
        method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.BipolarConic);

        ((IOgcTransformationMethod) method).SetReversible (true);

        //================================================
        // OgcCartographicProjectionParameterTypeID 4
        IOgcCartographicProjectionParameterType latitudeOfNaturalOriginParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);

        // Types are added in a fixed order: origin latitude, origin longitude, the two angles, the
        // two standard parallels, centre easting, centre northing and the scale factor. The
        // default block below follows the same order.
        method.AddParameterType (latitudeOfNaturalOriginParameterType);

        //================================================
        // OgcCartographicProjectionParameterTypeID 3
        IOgcCartographicProjectionParameterType longitudeOfNaturalOriginParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
    
        method.AddParameterType (longitudeOfNaturalOriginParameterType);

        //================================================
        // OgcCartographicProjectionParameterTypeID 47
        IOgcCartographicProjectionParameterType azimuthAngleParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_of_initial_line);
    
        // The azimuth type is kept in its own local because the default block creates its zero
        // default from this same reference.
        method.AddParameterType (azimuthAngleParameterType);

        //================================================
        // OgcCartographicProjectionParameterTypeID 48
        IOgcCartographicProjectionParameterType angleFromRectifiedToSkewGridParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Angle_from_Rectified_to_Skew_Grid);
    
        method.AddParameterType (angleFromRectifiedToSkewGridParameterType);

        //================================================
        // OgcCartographicProjectionParameterTypeID 49
        IOgcCartographicProjectionParameterType standardParallel1ParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel);
    
        method.AddParameterType (standardParallel1ParameterType);

        //================================================
        // OgcCartographicProjectionParameterTypeID 50
        IOgcCartographicProjectionParameterType standardParallel2ParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel);
    
        // The two standard-parallel types are fetched separately by distinct IDs, so each gets its
        // own registered type and, later, its own default.
        method.AddParameterType (standardParallel2ParameterType);

        //================================================
        // OgcCartographicProjectionParameterTypeID 51
        IOgcCartographicProjectionParameterType eastingAtProjectionCentreParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_projection_centre);
    
        method.AddParameterType (eastingAtProjectionCentreParameterType);

        //================================================
        // OgcCartographicProjectionParameterTypeID 52
        IOgcCartographicProjectionParameterType northingAtProjectionCentreParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_projection_centre);
    
        method.AddParameterType (northingAtProjectionCentreParameterType);

        //================================================
        // OgcCartographicProjectionParameterTypeID 53
        IOgcCartographicProjectionParameterType scaleFactorOnPseudoStandardParallelParameterType = SRSCartographicProjectionParameter.GetParameterType (
            paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_pseudo_standard_parallel);
    
        // Last of the nine types. Each local type variable survives to the end of Construct
        // because the default block reuses it.
        method.AddParameterType (scaleFactorOnPseudoStandardParallelParameterType);

        //================================================

        if (defaultParameters)
            {
            // Each default is built from the same type reference registered above, so a default
            // can only exist for a type this method has added. When defaultParameters is false,
            // this whole block is skipped and the method ends with nine types and no default
            // values.
            IOgcCartographicProjectionParameter latitudeOfNaturalOriginParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, latitudeOfNaturalOriginParameterType, 0);

            method.AddDefaultParameter (latitudeOfNaturalOriginParameter);

            IOgcCartographicProjectionParameter longitudeOfNaturalOriginParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, longitudeOfNaturalOriginParameterType, 0);

            method.AddDefaultParameter (longitudeOfNaturalOriginParameter);

            IOgcCartographicProjectionParameter azimuthAngleParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, azimuthAngleParameterType, 0);

            method.AddDefaultParameter (azimuthAngleParameter);

            IOgcCartographicProjectionParameter angleFromRectifiedToSkewGridParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, angleFromRectifiedToSkewGridParameterType, 0);

            method.AddDefaultParameter (angleFromRectifiedToSkewGridParameter);

            IOgcCartographicProjectionParameter standardParallel1Parameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, standardParallel1ParameterType, 0);

            method.AddDefaultParameter (standardParallel1Parameter);

            IOgcCartographicProjectionParameter standardParallel2Parameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, standardParallel2ParameterType, 0);

            method.AddDefaultParameter (standardParallel2Parameter);

            IOgcCartographicProjectionParameter eastingAtProjectionCentreParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, eastingAtProjectionCentreParameterType, 0);

            // Centre easting and northing both default to zero, so with defaults the projection
            // centre maps to grid coordinates zero, zero.
            method.AddDefaultParameter (eastingAtProjectionCentreParameter);

            IOgcCartographicProjectionParameter northingAtProjectionCentreParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, northingAtProjectionCentreParameterType, 0);

            method.AddDefaultParameter (northingAtProjectionCentreParameter);

            // The scale factor default is one; every other value in this block is zero.
            IOgcCartographicProjectionParameter scaleFactorOnPseudoStandardParallelParameter = SRSCartographicProjectionParameter.CreateParameter (
                objectFactory, scaleFactorOnPseudoStandardParallelParameterType, 1);

            method.AddDefaultParameter (scaleFactorOnPseudoStandardParallelParameter);
            }
        }

    public static IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
        {
        return null;
        }
    }

} // namespace Bentley.Geospatial.SpatialReferenceSystems
