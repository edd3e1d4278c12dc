/*
 * Configures a projection method with the Sinusoidal ID. It is marked reversible and given three
 * parameter types: false easting, false northing and longitude of natural origin. There is no
 * latitude or scale-factor type. Constructors delegate to the static Construct, which adds a
 * default of 0 for each type only when defaultParameters is true.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    public class SRSSinusoidalMethod : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// The provider and factory both go to Construct as null.
        /// </summary>
        public SRSSinusoidalMethod(bool defaultParameters)
        {
            Construct(this, null, null, defaultParameters);
        }

        public SRSSinusoidalMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSSinusoidalMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        public SRSSinusoidalMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
            Construct(this, paramTypeProvider, null, false);
        }

        public SRSSinusoidalMethod()
        {
            Construct(this, null, null, false);
        }

        /// <summary>
        /// The method must also implement IOgcTransformationMethod. Otherwise the as cast yields
        /// null and setting reversibility throws.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method,
                ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Sinusoidal);

            (method as IOgcTransformationMethod).SetReversible(true);

            // Each type is looked up and registered in turn. The locals are kept for the default
            // block below.
            IOgcCartographicProjectionParameterType falseEastingType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType(falseEastingType);

            IOgcCartographicProjectionParameterType falseNorthingType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType(falseNorthingType);

            IOgcCartographicProjectionParameterType centralMeridianType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            method.AddParameterType(centralMeridianType);

            // With true, three defaults of 0 are added, for easting, northing and longitude in
            // that order. With false, the three types stay without defaults.
            if (defaultParameters)
            {
                IOgcCartographicProjectionParameter param;

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseEastingType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseNorthingType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, centralMeridianType, 0);
                method.AddDefaultParameter(param);
            }
        }

        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }
    }
}
