/*
 * Defines the second oblique Mercator projection method as a configured method object. Every
 * constructor funnels into the static Construct, which sets the method's authority-independent ID,
 * marks it reversible and registers its parameter types. When defaults are requested, Construct
 * then creates one parameter for each registered type through the object factory and attaches it
 * as a default. All types are fetched before any default is built, because each default is created
 * against one of those same type objects. Dispose suppresses finalization and leaves cleanup to
 * the inherited Destroy.
 */
using System;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{

/// <summary>
/// Declares no fields of its own. All the configuration it receives is applied to the base method
/// object through the calls that Construct makes.
/// </summary>
public class SRSObliqueMercator2Method : SRSCartographicProjectionMethod
    {
#region Constructors
    /// <summary>
    /// Full form. The shorter overloads below call Construct with null in place of an omitted
    /// provider or factory, and with false in place of an omitted flag.
    /// </summary>
    public SRSObliqueMercator2Method (  ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider,
                                        IOgcSRSObjectFactory objectFactory,
                                        bool defaultParameters
                                    )
        {
        // Passing this lets one static Construct serve two purposes. It configures an instance of
        // this class here, and it can also configure any other IOgcCartographicProjectionMethod
        // when called directly.
        Construct (this, paramTypeProvider, objectFactory, defaultParameters);
        }

    /// <summary>
    /// Without the flag, no defaults are added. The method ends up with its nine parameter types
    /// and an empty default list.
    /// </summary>
    public SRSObliqueMercator2Method (  ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider,
                                        IOgcSRSObjectFactory objectFactory
                                    )
        {
        Construct (this, paramTypeProvider, objectFactory, false);
        }

    /// <summary>
    /// The object factory is omitted, so every GetParameterType call receives null for it. No
    /// parameter is created, because defaults are off.
    /// </summary>
    public SRSObliqueMercator2Method (  ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider
                                    )
        {
        Construct (this, paramTypeProvider, null, false);
        }

    /// <summary>
    /// Neither a provider nor a factory is given, so each parameter type lookup is made with null
    /// for both.
    /// </summary>
    public SRSObliqueMercator2Method ()
        {
        Construct (this, null, null, false);
        }

    /// <summary>
    /// Of the short forms, only this one can request defaults. Passing true makes Construct call
    /// CreateParameter nine times with a null factory.
    /// </summary>
    public SRSObliqueMercator2Method (  bool defaultParameters
                                    )
        {
        Construct (this, null, null, defaultParameters);
        }
#endregion

    /// <summary>
    /// Sets the ObliqueMercator2 ID, marks the method reversible and registers nine parameter types
    /// in a fixed order, with the scale factor first. If asked, it also adds nine defaults: 1.0 for
    /// the scale factor and 0.0 for the others.
    /// </summary>
    public static void  Construct ( IOgcCartographicProjectionMethod        method,
                             ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider,
                             IOgcSRSObjectFactory objectFactory,
                             bool defaultParameters
                            )
        {
        // A null method fails at this call with a NullReferenceException before anything is
        // registered. The cast on the next line also requires the object to implement
        // IOgcTransformationMethod; if it does not, an InvalidCastException is thrown after the ID
        // has already been set.
        method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ObliqueMercator_2);
        ((IOgcTransformationMethod)method).SetReversible (true);
        // now add the mathod parameters
        IOgcCartographicProjectionParameterType scaleFactorParameterType;
        // Each type is kept in a local variable so that the defaults block can build its
        // parameters against the exact object that was registered, rather than looking the type up
        // again.
        IOgcCartographicProjectionParameterType latitudeCenterParameterType;
        IOgcCartographicProjectionParameterType longitudeCenterParameterType;
        IOgcCartographicProjectionParameterType azimuthOfInitialLineType;
        IOgcCartographicProjectionParameterType angleFromRectifiedToSkewGridType;
        IOgcCartographicProjectionParameterType eastingAtProjectionCenterType;
        IOgcCartographicProjectionParameterType northingAtProjectionCenterType;
        IOgcCartographicProjectionParameterType xyPlaneRotationParameterType;
        IOgcCartographicProjectionParameterType quadrantParameterType;
        // order is same as order in original c implimentation, because that could matter
        scaleFactorParameterType =
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_initial_line);
        // Registering this type first makes the initial-line scale factor the first entry in the
        // method's parameter type list.
        method.AddParameterType (scaleFactorParameterType);
   
        latitudeCenterParameterType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre);
        // The latitude and longitude of the projection centre become the second and third entries.
        method.AddParameterType (latitudeCenterParameterType);

        longitudeCenterParameterType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre);
        method.AddParameterType (longitudeCenterParameterType);

        azimuthOfInitialLineType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_of_initial_line);
        // The azimuth of the initial line is the fourth entry and comes before the skew-grid
        // angle.
        method.AddParameterType (azimuthOfInitialLineType);

        angleFromRectifiedToSkewGridType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Angle_from_Rectified_to_Skew_Grid);
        // The angle from the rectified grid to the skew grid is the fifth entry.
        method.AddParameterType (angleFromRectifiedToSkewGridType);

        eastingAtProjectionCenterType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_projection_centre);
        // The easting and northing at the projection centre take the sixth and seventh places.
        method.AddParameterType (eastingAtProjectionCenterType);
   
        northingAtProjectionCenterType =
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_projection_centre);
        method.AddParameterType (northingAtProjectionCenterType);
   
        xyPlaneRotationParameterType =
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.XYPlaneRotation);
        // XY plane rotation is the eighth entry.
        method.AddParameterType (xyPlaneRotationParameterType);

        quadrantParameterType =
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Quadrant);
        // Quadrant is the ninth and last type. From this point the type list is complete, whether
        // or not any defaults follow.
        method.AddParameterType (quadrantParameterType);

        // add the default values if required
        if (true == defaultParameters)
            {
            // The same variable is reused for each default. Each CreateParameter result is passed
            // to AddDefaultParameter before the variable is overwritten.
            IOgcCartographicProjectionParameter unknownParameter;

            // Defaults are attached latitude first and scale factor second, which does not match
            // the registration order above.
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, latitudeCenterParameterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            // A scale factor of 1.0 means no scaling along the initial line. Every other default
            // here is 0.0.
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, scaleFactorParameterType, 1.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, longitudeCenterParameterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, azimuthOfInitialLineType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, angleFromRectifiedToSkewGridType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, eastingAtProjectionCenterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, northingAtProjectionCenterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, xyPlaneRotationParameterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, quadrantParameterType, 0.0);
            // After this call the method holds nine defaults, one for each registered type. Each
            // was made with the same factory used for the type lookups, so a constructor that
            // passed null used null for both.
            method.AddDefaultParameter (unknownParameter);
            }
        }

public static IOgcGeographicDomain  CalculateGeographicDomain (IOgcCartographicProjection projection)
    {
    return null;
    }

#region IDisposable members
    /// <summary>
    /// GC.SuppressFinalize runs before Destroy, so the runtime will not run a finalizer for this
    /// object even if Destroy throws.
    /// </summary>
    public void Dispose()
        {
        System.GC.SuppressFinalize(this);
        // The whole cleanup is left to the inherited Destroy, because this class holds nothing of
        // its own to release.
        Destroy();
        }
#endregion

    }   // end SRSObliqueMercator2Method
}   // end Bentley.Geospatial.SpatialReferenceSystems
