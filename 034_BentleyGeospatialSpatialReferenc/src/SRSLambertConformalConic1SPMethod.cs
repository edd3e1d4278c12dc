/*
 * Describes the Lambert Conformal Conic (1SP) projection method as a list of parameter types plus,
 * when asked, default parameter values. Every constructor funnels into the static Construct.
 * Construct tags the method with its authority-independent ID, marks it reversible and registers
 * five parameter types, adding one default parameter for each when requested. Types come from
 * SRSCartographicProjectionParameter.GetParameterType with the caller's provider and factory, and
 * default values come from CreateParameter with the same factory. CalculateGeographicDomain stands
 * apart from this setup and returns null.
 */
using System.Runtime.InteropServices;

using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Holds no fields of its own; all of its configuration is pushed into the base class through
    /// the Set and Add calls made in Construct.
    /// </summary>
    public class SRSLambertConformalConic1SPMethod : SRSCartographicProjectionMethod
    {
        #region public ctor

        /// <summary>
        /// Only the defaults flag is chosen here, and provider and factory reach Construct as null.
        /// MarshalAs U1 makes the bool cross an interop boundary as a single byte.
        /// </summary>
        public SRSLambertConformalConic1SPMethod([MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            Construct(this, null, null, defaultParameters);
        }

        /// <summary>
        /// Fullest overload; the other four constructors are this one with a null provider, a null
        /// factory or false for defaults.
        /// </summary>
        public SRSLambertConformalConic1SPMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSLambertConformalConic1SPMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        /// <summary>
        /// The factory is passed as null and no defaults are added. How a null is handled is
        /// decided inside SRSCartographicProjectionParameter.
        /// </summary>
        public SRSLambertConformalConic1SPMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
            Construct(this, paramTypeProvider, null, false);
        }

        public SRSLambertConformalConic1SPMethod()
        {
            Construct(this, null, null, false);
        }
        #endregion public ctor

        #region public static methods to help construct an instance, which is meant to be shared by IOgcCartographicProjectionMethod and SRSCartographicProjectionMethod

        /// <summary>
        /// Static and typed on the interface, so any IOgcCartographicProjectionMethod can be given
        /// the same setup; the constructors pass this. Provider and factory are forwarded unchanged
        /// to every GetParameterType and CreateParameter call.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            // The ID names the method independently of any authority's codes. The cast on the next
            // line requires the object to also implement IOgcTransformationMethod, or an
            // InvalidCastException is thrown. SetReversible(true) marks the projection as usable
            // in the inverse direction.
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.LambertConformalConic_1SP);

            ((IOgcTransformationMethod)method).SetReversible(true); 

            // add default and optional cartographic projection parameter types

            // false northing parameter
            IOgcCartographicProjectionParameterType falseNorthingParameterType;
            // Each type is kept in a local so that the default parameters built below refer to the
            // same type objects that are registered here.
            falseNorthingParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            // Types are registered in a fixed order, with false northing first and scale factor
            // last, and the defaults below are added in that same order.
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

                #region add default parameters for parameter value Lambert Conformal Conic

                // falseNorthingParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseNorthingParameterType, 0);
                // Reached only when defaultParameters is true. With false, the method ends up with
                // five parameter types and no default values.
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
                // Scale factor is the one default of 1, and the other four are 0. The defaults
                // therefore place the natural origin at longitude 0, latitude 0, with no false
                // easting or northing and a unit scale.
                method.AddDefaultParameter(defaultParameter);

                #endregion

            }
        }
        #endregion public static methods to help construct an instance, which is meant to be shared by IOgcCartographicProjectionMethod and SRSCartographicProjectionMethod

        /// <summary>
        /// Ignores its argument and returns null for any projection, so no geographic domain comes
        /// from this method.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }
    }
}
