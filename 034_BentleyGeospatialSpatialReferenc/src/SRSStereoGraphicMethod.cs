/*
 * Configures a projection method with the StereoGraphic ID. Construct marks the method reversible
 * and registers six parameter-type entries: false easting, false northing, longitude and latitude
 * of natural origin, and two entries, scaleFactorType and parallelScaleType, both fetched with the
 * Scale_factor_at_natural_origin ID. All constructors delegate to Construct. With
 * defaultParameters true, the first five entries get defaults of 0, 0, 0, 0 and 1. The default of
 * 0 for parallelScaleType is added on every call.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    public class SRSStereoGraphicMethod : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// The caller supplies the defaults flag, and both the provider and the factory are passed
        /// on as null.
        /// </summary>
        public SRSStereoGraphicMethod(bool defaultParameters)
        {
            Construct(this, null, null, defaultParameters);
        }

        public SRSStereoGraphicMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSStereoGraphicMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        /// <summary>
        /// Without defaults, only parallelScaleType's value-0 default is created, and it is created
        /// with a null factory.
        /// </summary>
        public SRSStereoGraphicMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
            Construct(this, paramTypeProvider, null, false);
        }

        public SRSStereoGraphicMethod()
        {
            Construct(this, null, null, false);
        }

        /// <summary>
        /// This shared setup can configure any object implementing
        /// IOgcCartographicProjectionMethod. It must also implement IOgcTransformationMethod, or
        /// the as cast yields null and SetReversible throws.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method,
                ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.StereoGraphic);

            (method as IOgcTransformationMethod).SetReversible(true);

            // Each type is fetched and registered immediately, in this order: easting, northing,
            // longitude, latitude, scale factor, and then parallelScaleType.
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

            IOgcCartographicProjectionParameterType parallelScaleType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin);
            method.AddParameterType(parallelScaleType);

            // This is declared outside the if block because the parallelScaleType default after
            // the block assigns it too.
            IOgcCartographicProjectionParameter param;

            if (defaultParameters)
            {
                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseEastingType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseNorthingType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, centralMeridianType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, latitudeOfOriginType, 0);
                method.AddDefaultParameter(param);

                // This is the only default here with a value other than 0.
                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, scaleFactorType, 1);
                method.AddDefaultParameter(param);
            }

            // This runs regardless of defaultParameters. With true, it is the sixth default, added
            // after the scale factor's 1. With false, it is the only default the method carries.
            param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, parallelScaleType, 0);
            method.AddDefaultParameter(param);
        }

        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }
    }
}
