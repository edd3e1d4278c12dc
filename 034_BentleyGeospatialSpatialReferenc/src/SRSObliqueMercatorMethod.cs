/*
 * Defines the oblique Mercator projection method, which uses a false easting and a false northing,
 * as a configured method object. All five constructors route to the static Construct, which sets
 * the method ID, marks the method reversible and registers eight parameter types in a fixed order.
 * When defaults are requested, Construct then creates one 0.0 parameter for each registered type
 * through the object factory and attaches each one as a default. The type objects stay in local
 * variables between these two phases, so each default refers to the instance already registered.
 * Dispose suppresses finalization and defers cleanup to the inherited Destroy.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
/// <summary>
/// Declares no fields. Everything it is given ends up in the base method object through Construct.
/// </summary>
public class SRSObliqueMercatorMethod : SRSCartographicProjectionMethod
    {
#region Constructors
    /// <summary>
    /// Full form. The remaining overloads call Construct with null and false in place of whatever
    /// they omit.
    /// </summary>
    public SRSObliqueMercatorMethod (   ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider,
                                        IOgcSRSObjectFactory objectFactory,
                                        bool defaultParameters
                                    )
        {
        // Passing this lets the static Construct configure the new instance. The same routine can
        // also be called directly on any other IOgcCartographicProjectionMethod.
        Construct (this, paramTypeProvider, objectFactory, defaultParameters);

        }

    /// <summary>
    /// With defaults off, the method gets its eight parameter types and no default values.
    /// </summary>
    public SRSObliqueMercatorMethod (   ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider,
                                        IOgcSRSObjectFactory objectFactory
                                    )
        {
        Construct (this, paramTypeProvider, objectFactory, false);
        }

    /// <summary>
    /// The factory argument to each type lookup is null here.
    /// </summary>
    public SRSObliqueMercatorMethod (   ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider
                                    )
        {
        Construct (this, paramTypeProvider, null, false);
        }

    /// <summary>
    /// Both the provider and the factory are null for every GetParameterType call.
    /// </summary>
    public SRSObliqueMercatorMethod ()
        {
        Construct (this, null, null, false);
        }

    /// <summary>
    /// With true, eight parameters are created using a null factory.
    /// </summary>
    public SRSObliqueMercatorMethod (   bool defaultParameters
                                    )
        {
        Construct (this, null, null, defaultParameters);
        }
#endregion

    /// <summary>
    /// The method is static and typed on the interface, so it is not tied to this class. The object
    /// passed in must also implement IOgcTransformationMethod to receive the reversible flag;
    /// otherwise the cast throws an InvalidCastException after the ID is already set.
    /// </summary>
    public static void  Construct ( IOgcCartographicProjectionMethod        method,
                                    ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider,
                                    IOgcSRSObjectFactory objectFactory,
                                    bool defaultParameters
                                  )
        {
        // A null method fails here with a NullReferenceException, so nothing is registered in that
        // case.
        method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ObliqueMercator);
        ((IOgcTransformationMethod)method).SetReversible (true);
        // now add the mathod parameters
        IOgcCartographicProjectionParameterType latitudeCenterParameterType;
        // The types are held in local variables so that the defaults block can build its
        // parameters from the very objects added to the list.
        IOgcCartographicProjectionParameterType longitudeCenterParameterType;
        IOgcCartographicProjectionParameterType falseEastingParameterType;
        IOgcCartographicProjectionParameterType falseNorthingParameterType;
        IOgcCartographicProjectionParameterType scaleFactorParameterType;
        IOgcCartographicProjectionParameterType xyPlaneRotationParameterType;
        IOgcCartographicProjectionParameterType azimuthOfInitialLineType;
        IOgcCartographicProjectionParameterType quadrantParameterType;
        // order is same as order in original c implimentation, because that could matter
        latitudeCenterParameterType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre);
        // The latitude of the projection centre is the first entry. The azimuth follows it, ahead
        // of the longitude.
        method.AddParameterType (latitudeCenterParameterType);

        azimuthOfInitialLineType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_of_initial_line);
        method.AddParameterType (azimuthOfInitialLineType);

        longitudeCenterParameterType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre);
        // The longitude of the projection centre is the third entry, coming after the azimuth.
        method.AddParameterType (longitudeCenterParameterType);

        falseEastingParameterType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
        // The false easting and false northing take the fourth and fifth places.
        method.AddParameterType (falseEastingParameterType);
   
        falseNorthingParameterType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
        method.AddParameterType (falseNorthingParameterType);

        scaleFactorParameterType =
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_initial_line);
        // The scale factor on the initial line is the sixth of the eight entries.
        method.AddParameterType (scaleFactorParameterType);
   
        xyPlaneRotationParameterType =
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.XYPlaneRotation);
        // XY plane rotation is the seventh entry.
        method.AddParameterType (xyPlaneRotationParameterType);

        quadrantParameterType =
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Quadrant);
        // Quadrant closes the list at eight types.
        method.AddParameterType (quadrantParameterType);

        // add the default values if required
        if (true == defaultParameters)
            {
            // The same variable is reused for each default. Each parameter is added before the
            // next one replaces it.
            IOgcCartographicProjectionParameter unknownParameter;

            // Defaults start with the azimuth rather than the latitude, so their order does not
            // follow the registration order. Every value in this block is 0.0.
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, azimuthOfInitialLineType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, latitudeCenterParameterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, longitudeCenterParameterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseEastingParameterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, scaleFactorParameterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, xyPlaneRotationParameterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, quadrantParameterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            // The false northing is attached last, which makes eight defaults, one for each
            // registered type.
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseNorthingParameterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            }
        }

public static IOgcGeographicDomain  CalculateGeographicDomain (IOgcCartographicProjection projection)
    {
    return null;
    }

#region IDisposable members
    /// <summary>
    /// GC.SuppressFinalize comes first, so finalization stays suppressed even if Destroy throws.
    /// </summary>
    public void Dispose()
        {
        System.GC.SuppressFinalize(this);
        // Cleanup is delegated entirely to the inherited Destroy, because this class owns no
        // resources of its own.
        Destroy();
        }
#endregion
    
    }   // end SRSObliqueMercatorMethod
}   // end Bentley.Geospatial.SpatialReferenceSystems
