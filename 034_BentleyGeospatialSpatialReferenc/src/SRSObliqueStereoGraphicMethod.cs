/*
 * Defines the oblique stereographic projection method as a configured method object. Each
 * constructor delegates to the static Construct, which assigns the method ID, flags the method
 * reversible and registers five parameter types in a set order, beginning with the scale factor at
 * the natural origin. When defaults are requested, Construct then builds one parameter for each
 * registered type through the object factory and adds it as a default, in the same order the types
 * were registered. Dispose suppresses finalization and leaves cleanup to the inherited Destroy.
 */
using System;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{

/// <summary>
/// Declares no fields. Construct places all of the setup in the base method object.
/// </summary>
public class SRSObliqueStereoGraphicMethod : SRSCartographicProjectionMethod
    {
#region Constructors
    /// <summary>
    /// Full form. The provider and factory are handed to the parameter type lookup and the
    /// parameter factory, and defaultParameters decides whether defaults are added (one for the
    /// scale factor, zero for the others).
    /// </summary>
    public SRSObliqueStereoGraphicMethod (  ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider,
                                            IOgcSRSObjectFactory objectFactory,
                                            bool defaultParameters
                                        )
        {
        // Handing this to the static Construct configures the new instance. Construct can equally
        // be called on any other IOgcCartographicProjectionMethod.
        Construct (this, paramTypeProvider, objectFactory, defaultParameters);
        }

    /// <summary>
    /// With defaults off, only the five parameter types are registered.
    /// </summary>
    public SRSObliqueStereoGraphicMethod (  ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider,
                                            IOgcSRSObjectFactory objectFactory
                                        )
        {
        Construct (this, paramTypeProvider, objectFactory, false);
        }

    /// <summary>
    /// The factory is null in each parameter type lookup.
    /// </summary>
    public SRSObliqueStereoGraphicMethod (  ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider
                                        )
        {
        Construct (this, paramTypeProvider, null, false);
        }

    /// <summary>
    /// Every type lookup is made with a null provider and a null factory.
    /// </summary>
    public SRSObliqueStereoGraphicMethod ()
        {
        Construct (this, null, null, false);
        }

    /// <summary>
    /// Passing true creates five default parameters using a null factory.
    /// </summary>
    public SRSObliqueStereoGraphicMethod (  bool defaultParameters
                                        )
        {
        Construct (this, null, null, defaultParameters);
        }
#endregion

    /// <summary>
    /// The method must also implement IOgcTransformationMethod, or the cast that sets the
    /// reversible flag throws an InvalidCastException after the ID has been assigned.
    /// </summary>
    public static void  Construct ( IOgcCartographicProjectionMethod        method,
                             ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider,
                             IOgcSRSObjectFactory objectFactory,
                             bool defaultParameters
                            )
        {
        // A null method throws a NullReferenceException here, before any type is added.
        method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ObliqueStereoGraphic);
        ((IOgcTransformationMethod)method).SetReversible (true);
        // now add the mathod parameters
        IOgcCartographicProjectionParameterType scaleFactorParameterType;
        // The types are kept in local variables so that each default is created against the same
        // object that was registered.
        IOgcCartographicProjectionParameterType latitudeCenterParameterType;
        IOgcCartographicProjectionParameterType longitudeCenterParameterType;
        IOgcCartographicProjectionParameterType eastingAtProjectionCenterType;
        IOgcCartographicProjectionParameterType northingAtProjectionCenterType;
        // order is same as order in original c implimentation, because that could matter
        scaleFactorParameterType =
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin);
        // The natural-origin scale factor type is registered first of the five.
        method.AddParameterType (scaleFactorParameterType);

        latitudeCenterParameterType =
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre);
        // The latitude and longitude of the projection centre follow as the second and third
        // entries.
        method.AddParameterType (latitudeCenterParameterType);

        longitudeCenterParameterType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre);
        method.AddParameterType (longitudeCenterParameterType);

        eastingAtProjectionCenterType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_projection_centre);
        // The easting and northing at the projection centre complete the list as the fourth and
        // fifth entries.
        method.AddParameterType (eastingAtProjectionCenterType);
   
        northingAtProjectionCenterType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_projection_centre);
        method.AddParameterType (northingAtProjectionCenterType);

        // add the default values if required
        if (true == defaultParameters)
            {
            // The same variable is reused for each default. Each parameter is added before it is
            // replaced.
            IOgcCartographicProjectionParameter unknownParameter;

            // The defaults follow the registration order exactly, one for each type.
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, scaleFactorParameterType, 1.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, latitudeCenterParameterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, longitudeCenterParameterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, eastingAtProjectionCenterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, northingAtProjectionCenterType, 0.0);
            // This is the fifth and last default. It uses the same factory as the type lookups,
            // which is null for the short constructors.
            method.AddDefaultParameter (unknownParameter);
            }
        }

public static IOgcGeographicDomain  CalculateGeographicDomain (IOgcCartographicProjection projection)
    {
    return null;
    }

#region IDisposable members
    /// <summary>
    /// GC.SuppressFinalize runs before Destroy, so no finalizer runs for this object afterwards,
    /// even if Destroy fails.
    /// </summary>
    public void Dispose()
        {
        System.GC.SuppressFinalize(this);
        // All cleanup belongs to the inherited Destroy, because the class owns nothing else to
        // release.
        Destroy();
        }
#endregion

    }   // end SRSObliqueStereoGraphicMethod
}   // end Bentley.Geospatial.SpatialReferenceSystems
