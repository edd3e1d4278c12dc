/*
 * Sets up the Transverse Mercator (South Oriented) projection method by giving it an
 * authority-independent ID, marking it reversible and registering five parameter types. The types
 * are false northing, false easting, longitude and latitude of natural origin, and scale factor.
 * The five constructors all delegate to the static Construct, filling omitted arguments with null
 * or false. With defaults requested, Construct adds one default per type through CreateParameter,
 * reusing the type objects it has just registered. CalculateGeographicDomain is separate from
 * construction and returns null.
 */
using System.Runtime.InteropServices;

using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Adds no fields; its whole configuration is written into the base class by Construct.
    /// </summary>
    public class SRSTransverseMercatorSouthOrientedMethod : SRSCartographicProjectionMethod
    {
        #region public ctor

        /// <summary>
        /// Provider and factory stay null, and the flag decides whether defaults are added. The
        /// bool crosses interop as a single byte.
        /// </summary>
        public SRSTransverseMercatorSouthOrientedMethod([MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            Construct(this, null, null, defaultParameters);
        }

        /// <summary>
        /// Fullest overload; each other constructor equals this one with null or false in place of
        /// omitted arguments.
        /// </summary>
        public SRSTransverseMercatorSouthOrientedMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSTransverseMercatorSouthOrientedMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        /// <summary>
        /// Provider only; the factory is passed as null and no defaults are added.
        /// </summary>
        public SRSTransverseMercatorSouthOrientedMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
            Construct(this, paramTypeProvider, null, false);
        }

        /// <summary>
        /// Null provider, null factory and no defaults.
        /// </summary>
        public SRSTransverseMercatorSouthOrientedMethod()
        {
            Construct(this, null, null, false);
        }
        #endregion public ctor

        #region public static methods to help construct an instance, which is meant to be shared by IOgcCartographicProjectionMethod and SRSCartographicProjectionMethod

        /// <summary>
        /// Static and written against the interface so any IOgcCartographicProjectionMethod can be
        /// configured this way; the constructors pass this. Provider and factory are forwarded
        /// unchanged to every helper call.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            // The following cast needs IOgcTransformationMethod and throws InvalidCastException
            // without it. SetReversible(true) lets the projection be applied in the inverse
            // direction.
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercator_SouthOriented);

            ((IOgcTransformationMethod)method).SetReversible(true); 

            // add default and optional cartographic projection parameter types

            // false northing parameter
            IOgcCartographicProjectionParameterType falseNorthingParameterType;
            // Types are held in locals so that each default parameter below is built from the very
            // type object registered on the method.
            falseNorthingParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            // Order of registration is false northing, false easting, longitude and latitude of
            // natural origin, then scale factor, and the default block keeps that order.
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

                #region add default parameters for parameter value Transverse Mercator (South Oriented)

                // falseNorthingParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseNorthingParameterType, 0);
                // Runs only when defaultParameters is true. With false, the method keeps its five
                // types and receives no default values.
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
                // Scale factor defaults to 1, while the other four defaults are 0. This places the
                // natural origin at longitude 0, latitude 0 with no false offsets and a unit
                // scale.
                method.AddDefaultParameter(defaultParameter);

                #endregion

            }
        }
        #endregion public static methods to help construct an instance, which is meant to be shared by IOgcCartographicProjectionMethod and SRSCartographicProjectionMethod

        /// <summary>
        /// Returns null whatever projection is supplied; the argument is not read.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }
    }
}
