/*
 * Configures a projection method with the ObliqueCylindricalSwiss ID and marks it reversible. It
 * registers four parameter types: first the latitude and longitude of natural origin, then false
 * easting and false northing. The five constructors differ only in which of the provider, factory
 * and defaultParameters they pass on, and they use null and false for the rest. With
 * defaultParameters true, Construct adds a default of 0 for each of the four types, in the same
 * order the types were registered.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    public class SRSObliqueCylindricalSwissMethod : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// Only the defaults flag comes from the caller. Type lookup and any parameter creation get
        /// a null provider and factory.
        /// </summary>
        public SRSObliqueCylindricalSwissMethod(bool defaultParameters)
        {
            Construct(this, null, null, defaultParameters);
        }

        /// <summary>
        /// This full overload is the one the remaining constructors narrow down.
        /// </summary>
        public SRSObliqueCylindricalSwissMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSObliqueCylindricalSwissMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        public SRSObliqueCylindricalSwissMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
            Construct(this, paramTypeProvider, null, false);
        }

        /// <summary>
        /// The parameterless form yields types only, looked up with neither a provider nor a
        /// factory.
        /// </summary>
        public SRSObliqueCylindricalSwissMethod()
        {
            Construct(this, null, null, false);
        }

        /// <summary>
        /// Any IOgcCartographicProjectionMethod can be configured here, provided it also implements
        /// IOgcTransformationMethod. The as cast below yields null otherwise and the SetReversible
        /// call throws.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method,
                ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ObliqueCylindricalSwiss);

            (method as IOgcTransformationMethod).SetReversible(true);

            // The origin coordinates are registered before the false offsets, which reverses the
            // easting-first order used by the other methods in these files.
            IOgcCartographicProjectionParameterType originLatitudeType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
            method.AddParameterType(originLatitudeType);

            IOgcCartographicProjectionParameterType originLongitudeType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            method.AddParameterType(originLongitudeType);

            IOgcCartographicProjectionParameterType falseEastingType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType(falseEastingType);

            IOgcCartographicProjectionParameterType falseNorthingType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType(falseNorthingType);

            // With true, the four defaults added are 0, 0, 0 and 0, matching the registration
            // order: latitude, longitude, easting, northing. With false, no defaults are added.
            if (defaultParameters)
            {
                IOgcCartographicProjectionParameter param;

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, originLatitudeType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, originLongitudeType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseEastingType, 0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseNorthingType, 0);
                method.AddDefaultParameter(param);
            }
        }

        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }
    }
}
