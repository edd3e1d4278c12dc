/*
 * Configures a projection method with the Mercator_1SP ID. Construct marks the method reversible
 * and registers five parameter types: false easting, false northing, longitude and latitude of
 * natural origin, and scale factor at natural origin. Every constructor delegates to Construct.
 * Four of the defaults depend on defaultParameters, but the zero default for latitude of origin is
 * added on every call. An instance built with defaultParameters false therefore still carries that
 * one default.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    public class SRSMercator1SPMethod : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// The caller chooses defaultParameters, while the provider and factory both go to
        /// Construct as null.
        /// </summary>
        public SRSMercator1SPMethod(bool defaultParameters)
        {
            Construct(this, null, null, defaultParameters);
        }

        public SRSMercator1SPMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        /// <summary>
        /// This overload supplies both lookup objects but never adds the four optional defaults.
        /// </summary>
        public SRSMercator1SPMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        public SRSMercator1SPMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
            Construct(this, paramTypeProvider, null, false);
        }

        public SRSMercator1SPMethod()
        {
            Construct(this, null, null, false);
        }

        /// <summary>
        /// This setup can be reused for any IOgcCartographicProjectionMethod, but the object must
        /// also implement IOgcTransformationMethod. Otherwise the as cast gives null and the
        /// reversible call throws.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method,
                ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Mercator_1SP);

            (method as IOgcTransformationMethod).SetReversible(true);

            // Types are registered in this order: easting, northing, longitude, latitude, scale
            // factor. The later parameter creation reuses these locals instead of looking the
            // types up again.
            IOgcCartographicProjectionParameterType falseEastingType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType(falseEastingType);

            IOgcCartographicProjectionParameterType falseNorthingType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType(falseNorthingType);

            IOgcCartographicProjectionParameterType centralMeridianType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            method.AddParameterType(centralMeridianType);

            IOgcCartographicProjectionParameterType latitudeOfOriginType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
            method.AddParameterType(latitudeOfOriginType);

            IOgcCartographicProjectionParameterType scaleFactorType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin);
            method.AddParameterType(scaleFactorType);

            // This is declared outside the if block because the latitude default after the block
            // assigns it as well.
            IOgcCartographicProjectionParameter param;

            // Four of the five types get defaults here, zero but for the scale factor, which is one;
            // latitude of origin is handled after the block.
            if (defaultParameters)
            {
                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseEastingType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseNorthingType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, centralMeridianType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, scaleFactorType, 1);
                method.AddDefaultParameter(param);
            }

            // This runs whatever defaultParameters holds. With true, it is the fifth default,
            // added after the scale factor's 1. With false, it is the only default the method has.
            param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, latitudeOfOriginType, 0);
            method.AddDefaultParameter(param);
        }

        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }
    }
}
