/*
 * Prepares the Lambert Conic Near-Conformal projection method. It assigns the
 * authority-independent ID, declares the method reversible and registers five parameter types
 * covering false northing, false easting, the natural origin and the scale factor. Each
 * constructor forwards to the static Construct, passing null or false for what it leaves out. When
 * defaults are requested, Construct builds one default per type through CreateParameter, reusing
 * the type objects it registered. CalculateGeographicDomain is unrelated to this setup and returns
 * null.
 */
using System.Runtime.InteropServices;

using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Keeps no state of its own; parameter types and defaults are stored by the base class through
    /// Construct.
    /// </summary>
    public class SRSLambertConicNearConformalMethod : SRSCartographicProjectionMethod
    {
        #region public ctor

        /// <summary>
        /// Decides only the defaults flag; provider and factory reach Construct as null. MarshalAs
        /// U1 marshals the bool as one byte.
        /// </summary>
        public SRSLambertConicNearConformalMethod([MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            Construct(this, null, null, defaultParameters);
        }

        /// <summary>
        /// Most complete overload; the others are this call with null or false substituted.
        /// </summary>
        public SRSLambertConicNearConformalMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSLambertConicNearConformalMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        /// <summary>
        /// The factory is null and defaults are off, so only the five types are registered.
        /// </summary>
        public SRSLambertConicNearConformalMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
            Construct(this, paramTypeProvider, null, false);
        }

        /// <summary>
        /// Uses null for both provider and factory and adds no defaults.
        /// </summary>
        public SRSLambertConicNearConformalMethod()
        {
            Construct(this, null, null, false);
        }
        #endregion public ctor

        #region public static methods to help construct an instance, which is meant to be shared by IOgcCartographicProjectionMethod and SRSCartographicProjectionMethod

        /// <summary>
        /// Static and interface-typed so the same setup fits any IOgcCartographicProjectionMethod;
        /// the constructors pass this. Provider and factory pass unchanged into every
        /// GetParameterType and CreateParameter call.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            // Once the ID is set, the object is cast to IOgcTransformationMethod to be flagged
            // reversible. The cast throws InvalidCastException if that interface is missing.
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.LambertConicNearConformal);

            ((IOgcTransformationMethod)method).SetReversible(true); 

            // add default and optional cartographic projection parameter types

            // false northing parameter
            IOgcCartographicProjectionParameterType falseNorthingParameterType;
            // Each type is kept in a local so the defaults built below reference exactly the type
            // objects registered here.
            falseNorthingParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            // Registration runs from false northing through false easting and the natural origin's
            // longitude and latitude to scale factor, and the defaults follow that order.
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

                #region add default parameters for parameter value Lambert Conic Near-Conformal

                // falseNorthingParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseNorthingParameterType, 0);
                // Only reached with defaultParameters true. Otherwise the method has its five
                // types and no default values.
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
                // Scale factor is the sole default of 1, and the other four are 0. Under defaults
                // the natural origin is at longitude 0, latitude 0 with no false easting or
                // northing.
                method.AddDefaultParameter(defaultParameter);

                #endregion

            }
        }
        #endregion public static methods to help construct an instance, which is meant to be shared by IOgcCartographicProjectionMethod and SRSCartographicProjectionMethod

        /// <summary>
        /// Returns null for every projection; the argument is never used to compute anything.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }
    }
}
