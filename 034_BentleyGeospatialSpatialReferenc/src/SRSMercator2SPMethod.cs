/*
 * Configures a projection method with the Mercator_2SP ID. Construct marks it reversible and
 * registers four parameter types: false easting, false northing, longitude of natural origin and
 * scale factor at natural origin. All five constructors delegate to the static Construct and use
 * null or false for any arguments they omit. Only when defaultParameters is true does Construct
 * add one default of value 0 for each of the four types, in registration order.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    public class SRSMercator2SPMethod : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// The null provider and null factory are handed on unchanged to the parameter helpers.
        /// </summary>
        public SRSMercator2SPMethod(bool defaultParameters)
        {
            Construct(this, null, null, defaultParameters);
        }

        public SRSMercator2SPMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        /// <summary>
        /// Without defaults, the factory is used only for the type lookups and never for creating
        /// parameters.
        /// </summary>
        public SRSMercator2SPMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        public SRSMercator2SPMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
            Construct(this, paramTypeProvider, null, false);
        }

        public SRSMercator2SPMethod()
        {
            Construct(this, null, null, false);
        }

        /// <summary>
        /// The method must implement IOgcTransformationMethod as well as
        /// IOgcCartographicProjectionMethod. It is reached through an as cast, which yields null
        /// otherwise and makes SetReversible throw.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method,
                ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Mercator_2SP);

            (method as IOgcTransformationMethod).SetReversible(true);

            // Each type is fetched and registered before the next one. The default block later
            // refers to these locals, so removing a registration also changes which defaults can
            // be built.
            IOgcCartographicProjectionParameterType falseEastingType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType(falseEastingType);

            IOgcCartographicProjectionParameterType falseNorthingType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType(falseNorthingType);

            IOgcCartographicProjectionParameterType centralMeridianType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            method.AddParameterType(centralMeridianType);

            // This is registered last, so when defaults are on it is also the last default added.
            IOgcCartographicProjectionParameterType combinedScaleFactorType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin);
            method.AddParameterType(combinedScaleFactorType);

            // With false, the method ends up with four parameter types and no defaults at all.
            if (defaultParameters)
            {
                // The variable lives inside the block because no parameter is created after it.
                IOgcCartographicProjectionParameter param;

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseEastingType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseNorthingType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, centralMeridianType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, combinedScaleFactorType, 0);
                method.AddDefaultParameter(param);
            }
        }

        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }
    }
}
