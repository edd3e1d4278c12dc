/*
 * Configures a projection method with the AlbersEqualArea ID. The static Construct sets that ID,
 * marks the method reversible and registers six parameter types: latitudes of the first and second
 * standard parallel, easting and northing at the false origin, and longitude and latitude of the
 * false origin. Each constructor passes its arguments to Construct and fills any it omits with
 * null or false. When defaultParameters is true, Construct also adds a default of 0 for each of
 * the six types, in the order they were registered.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    public class SRSAlbersEqualAreaMethod : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// Both the parameter-type provider and the object factory are passed on as null; what
        /// GetParameterType and CreateParameter then do is decided inside those helpers.
        /// </summary>
        public SRSAlbersEqualAreaMethod(bool defaultParameters)
        {
            Construct(this, null, null, defaultParameters);
        }

        /// <summary>
        /// The most general overload; the shorter ones below use null for an omitted provider or
        /// factory and false for defaultParameters.
        /// </summary>
        public SRSAlbersEqualAreaMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSAlbersEqualAreaMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        /// <summary>
        /// Without defaults only type lookup happens, so the provider is used with a null factory.
        /// </summary>
        public SRSAlbersEqualAreaMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
            Construct(this, paramTypeProvider, null, false);
        }

        public SRSAlbersEqualAreaMethod()
        {
            Construct(this, null, null, false);
        }

        /// <summary>
        /// It is public and static, so the same setup can be applied to any object that implements
        /// IOgcCartographicProjectionMethod, not only to an instance of this class.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method,
                ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            // The ID is set first. The as cast on the following line yields null when method does
            // not also implement IOgcTransformationMethod, and SetReversible then throws
            // NullReferenceException before any parameter type is added.
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.AlbersEqualArea);

            (method as IOgcTransformationMethod).SetReversible(true);

            // Each type is looked up with the same provider and factory and registered at once. It
            // is kept in a local because the default block below builds its parameters from these
            // same type objects.
            IOgcCartographicProjectionParameterType standardParallel1Type = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel);
            method.AddParameterType(standardParallel1Type);

            IOgcCartographicProjectionParameterType standardParallel2Type = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel);
            method.AddParameterType(standardParallel2Type);

            IOgcCartographicProjectionParameterType eastingType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_false_origin);
            method.AddParameterType(eastingType);

            IOgcCartographicProjectionParameterType northingType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_false_origin);
            method.AddParameterType(northingType);

            IOgcCartographicProjectionParameterType longitudeType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_false_origin);
            method.AddParameterType(longitudeType);

            IOgcCartographicProjectionParameterType latitudeType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_false_origin);
            method.AddParameterType(latitudeType);

            // With false, the method ends with six parameter types and no defaults. With true, six
            // defaults of value 0 are added in registration order, from the first standard
            // parallel through the latitude of the false origin.
            if (defaultParameters)
            {
                IOgcCartographicProjectionParameter param;

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, standardParallel1Type, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, standardParallel2Type, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, eastingType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, northingType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, longitudeType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, latitudeType, 0);
                method.AddDefaultParameter(param);
            }
        }

        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }
    }
}
