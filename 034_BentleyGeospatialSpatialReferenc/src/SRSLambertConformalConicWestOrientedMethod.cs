/*
 * Configures the Lambert Conformal Conic (West Oriented) projection method: its
 * authority-independent ID, a reversible flag, five parameter types and, optionally, defaults for
 * them. All constructors route through the static Construct with whatever provider, factory and
 * defaults flag they receive, substituting null or false for what they omit. Construct fetches
 * each type via SRSCartographicProjectionParameter.GetParameterType, registers it, and keeps it in
 * a local. When defaults are requested, it creates values from those same type objects through
 * CreateParameter. CalculateGeographicDomain plays no part in construction and returns null.
 */
using System.Runtime.InteropServices;

using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Has no fields; every setting ends up in the base class through Construct.
    /// </summary>
    public class SRSLambertConformalConicWestOrientedMethod : SRSCartographicProjectionMethod
    {
        #region public ctor

        /// <summary>
        /// Provider and factory are null here, and the flag alone decides whether defaults are
        /// added. The bool is marshalled as one byte.
        /// </summary>
        public SRSLambertConformalConicWestOrientedMethod([MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            Construct(this, null, null, defaultParameters);
        }

        /// <summary>
        /// Fullest overload, of which the other constructors are shorthands.
        /// </summary>
        public SRSLambertConformalConicWestOrientedMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSLambertConformalConicWestOrientedMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        /// <summary>
        /// Provider only, so the factory is null and defaults are off.
        /// </summary>
        public SRSLambertConformalConicWestOrientedMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
            Construct(this, paramTypeProvider, null, false);
        }

        /// <summary>
        /// No arguments means null provider, null factory and no defaults.
        /// </summary>
        public SRSLambertConformalConicWestOrientedMethod()
        {
            Construct(this, null, null, false);
        }
        #endregion public ctor

        #region public static methods to help construct an instance, which is meant to be shared by IOgcCartographicProjectionMethod and SRSCartographicProjectionMethod

        /// <summary>
        /// Static over the interface so any IOgcCartographicProjectionMethod can receive this
        /// setup; the constructors pass this. Provider and factory are forwarded as given to each
        /// helper call.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            // The cast that follows requires IOgcTransformationMethod and throws
            // InvalidCastException otherwise. SetReversible(true) marks the projection as
            // invertible.
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.LambertConformalConic_WestOriented);

            ((IOgcTransformationMethod)method).SetReversible(true); 

            // add default and optional cartographic projection parameter types

            // false northing parameter
            IOgcCartographicProjectionParameterType falseNorthingParameterType;
            // Locals hold each type so the default parameters created later use the identical type
            // objects registered on the method.
            falseNorthingParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            // Types go in as false northing, false easting, longitude of natural origin, latitude
            // of natural origin, then scale factor, and the defaults repeat this order.
            method.AddParameterType(falseNorthingParameterType);

            // false easting parameter
            IOgcCartographicProjectionParameterType falseEastingParameterType;
            falseEastingParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType(falseEastingParameterType);

            // longitude of natural origin parameter
            IOgcCartographicProjectionParameterType longitudeOfNaturalOriginParameterType;
            longitudeOfNaturalOriginParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            method.AddParameterType(longitudeOfNaturalOriginParameterType);

            // latitude of natural origin parameter
            IOgcCartographicProjectionParameterType latitudeOfNaturalOriginParameterType;
            latitudeOfNaturalOriginParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
            method.AddParameterType(latitudeOfNaturalOriginParameterType);

            // scale factor parameter
            IOgcCartographicProjectionParameterType scaleFactorParameterType;
            scaleFactorParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin);
            method.AddParameterType(scaleFactorParameterType);

            // default parameters
            if (defaultParameters)
            {
                // add default parameters
                IOgcCartographicProjectionParameter defaultParameter;

                #region add default parameters for parameter value Lambert Conformal Conic(West Oriented)

                // falseNorthingParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseNorthingParameterType, 0);
                // Executed only for defaultParameters true. With false, the five types are present
                // but no default values are.
                method.AddDefaultParameter(defaultParameter);

                // falseEastingParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseEastingParameterType, 0);
                method.AddDefaultParameter(defaultParameter);

                // longitudeOfNaturalOriginParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, longitudeOfNaturalOriginParameterType, 0);
                method.AddDefaultParameter(defaultParameter);

                // latitudeOfNaturalOriginParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, latitudeOfNaturalOriginParameterType, 0);
                method.AddDefaultParameter(defaultParameter);

                // scaleFactorParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, scaleFactorParameterType, 1);
                // Scale factor defaults to 1 while the other four default to 0, giving an origin
                // at longitude 0, latitude 0 with no false offsets and a unit scale.
                method.AddDefaultParameter(defaultParameter);

                #endregion

            }
        }
        #endregion public static methods to help construct an instance, which is meant to be shared by IOgcCartographicProjectionMethod and SRSCartographicProjectionMethod

        /// <summary>
        /// Returns null for any projection; the argument is not read.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }
    }
}
