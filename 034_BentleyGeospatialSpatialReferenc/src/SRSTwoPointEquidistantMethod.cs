/*
 * Defines the two-point equidistant projection method, which is set up by two geographic points
 * and the easting and northing at the projection centre. All five constructors reach the static
 * Construct, which sets the method ID, marks the method reversible and registers six parameter
 * types in a fixed order. When defaults are requested, Construct then creates one 0.0 parameter
 * for each type through the object factory and attaches it as a default. The types are kept in
 * local variables between these steps, so each default is tied to the instance that was
 * registered. Dispose suppresses finalization and defers cleanup to the inherited Destroy.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{

/// <summary>
/// Declares no fields. The whole configuration is stored in the base method object by Construct.
/// </summary>
public class SRSTwoPointEquidistantMethod : SRSCartographicProjectionMethod
    {
#region Constructors
    /// <summary>
    /// Full form. The other overloads pass null for a missing provider or factory, and false for a
    /// missing flag.
    /// </summary>
    public SRSTwoPointEquidistantMethod 
                            (   ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider,
                                IOgcSRSObjectFactory objectFactory,
                                bool defaultParameters
                            )
        {
        // Passing this lets the static Construct configure this instance. The same routine works
        // on any IOgcCartographicProjectionMethod it is given.
        Construct (this, paramTypeProvider, objectFactory, defaultParameters);
        }

    /// <summary>
    /// Without defaults, the six parameter types are registered and nothing else.
    /// </summary>
    public SRSTwoPointEquidistantMethod 
                            (   ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider,
                                IOgcSRSObjectFactory objectFactory
                            )
        {
        Construct (this, paramTypeProvider, objectFactory, false);
        }

    /// <summary>
    /// Every parameter type lookup gets a null factory.
    /// </summary>
    public SRSTwoPointEquidistantMethod 
                            (   ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider
                            )
        {
        Construct (this, paramTypeProvider, null, false);
        }

    /// <summary>
    /// The type lookups run with a null provider and a null factory.
    /// </summary>
    public SRSTwoPointEquidistantMethod ()
        {
        Construct (this, null, null, false);
        }

    /// <summary>
    /// Passing true creates six parameters through a null factory.
    /// </summary>
    public SRSTwoPointEquidistantMethod (   bool defaultParameters
                                         )
        {
        Construct (this, null, null, defaultParameters);
        }
#endregion
    
    /// <summary>
    /// The object must also implement IOgcTransformationMethod; otherwise the reversible cast
    /// throws an InvalidCastException after the ID has been set.
    /// </summary>
    public static void  Construct ( IOgcCartographicProjectionMethod        method,
                                    ISRSCartographicProjectionParameterTypeProvider     paramTypeProvider,
                                    IOgcSRSObjectFactory objectFactory,
                                    bool defaultParameters
                                  )
        {
        // A null method throws a NullReferenceException here, before any type is registered.
        method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TwoPointEquidistant);
        ((IOgcTransformationMethod)method).SetReversible (true);
        // now add the mathod parameters
        IOgcCartographicProjectionParameterType latitudeFirstPointType;
        // The types are stored in local variables so that the defaults block reuses the exact
        // objects that were registered.
        IOgcCartographicProjectionParameterType longitudeFirstPointType;
        IOgcCartographicProjectionParameterType latitudeSecondPointType;
        IOgcCartographicProjectionParameterType longitudeSecondPointType;
        IOgcCartographicProjectionParameterType eastingAtProjectionCenterType;
        IOgcCartographicProjectionParameterType northingAtProjectionCenterType;
        // order is same as order in original c implimentation, because that could matter
        latitudeFirstPointType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_point);
        // The latitude and longitude of the first point are registered as the first two entries.
        method.AddParameterType (latitudeFirstPointType);

        longitudeFirstPointType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_1st_point);
        method.AddParameterType (longitudeFirstPointType);

        latitudeSecondPointType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_point);
        // The latitude and longitude of the second point follow as the third and fourth entries.
        method.AddParameterType (latitudeSecondPointType);

        longitudeSecondPointType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_2nd_point);
        method.AddParameterType (longitudeSecondPointType);

        eastingAtProjectionCenterType = 
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_projection_centre);
        // The easting and northing at the projection centre are the fifth and sixth entries, which
        // ends the list.
        method.AddParameterType (eastingAtProjectionCenterType);
   
        northingAtProjectionCenterType =
             SRSCartographicProjectionParameterType.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_projection_centre);
        method.AddParameterType (northingAtProjectionCenterType);

        // add the default values if required
        if (true == defaultParameters)
            {
            // The same variable is reused for each default, and each one is added before being
            // replaced.
            IOgcCartographicProjectionParameter unknownParameter;

            // The defaults begin with the longitude of the first point and then its latitude,
            // which swaps the first two entries of the registration order. With every value at
            // 0.0, both points start at latitude 0.0 and longitude 0.0.
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, longitudeFirstPointType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, latitudeFirstPointType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, latitudeSecondPointType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, longitudeSecondPointType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, eastingAtProjectionCenterType, 0.0);
            method.AddDefaultParameter (unknownParameter);
            unknownParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, northingAtProjectionCenterType, 0.0);
            // This is the sixth default, one for each registered type, all made with the same
            // factory used for the lookups.
            method.AddDefaultParameter (unknownParameter);
            }
        }

public static IOgcGeographicDomain  CalculateGeographicDomain (IOgcCartographicProjection projection)
    {
    return null;
    }


#region IDisposable members
    /// <summary>
    /// GC.SuppressFinalize runs before Destroy, so the runtime skips finalization even if Destroy
    /// throws.
    /// </summary>
    public void Dispose()
        {
        System.GC.SuppressFinalize(this);
        // All cleanup is delegated to the inherited Destroy, because this class owns nothing of
        // its own.
        Destroy();
        }
#endregion

    }   // end SRSTwoPointEquidistantMethod
}   // end Bentley.Geospatial.SpatialReferenceSystems
