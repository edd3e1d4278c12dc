/*
 * Builds the Lambert Conformal Conic (2SP) projection method by giving it an authority-independent
 * ID, marking it reversible and registering six parameter types. Those types describe a false
 * origin, given as northing, easting, longitude and latitude, plus two standard parallels. Every
 * constructor calls the static Construct with some mix of provider, factory and defaults flag.
 * When the flag is true, Construct also adds a default of 0 for each type, built by
 * CreateParameter from the same type objects it just registered. CalculateGeographicDomain is
 * independent of construction and returns null.
 */
using System.Runtime.InteropServices;

using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Carries no state of its own; what it knows about its parameters lives in the base class
    /// after Construct runs.
    /// </summary>
    public class SRSLambertConformalConic2SPMethod : SRSCartographicProjectionMethod
    {
        #region public ctor

        /// <summary>
        /// Chooses only whether defaults are added; provider and factory stay null. MarshalAs U1
        /// sends the bool as a single byte over interop.
        /// </summary>
        public SRSLambertConformalConic2SPMethod([MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            Construct(this, null, null, defaultParameters);
        }

        /// <summary>
        /// Most general constructor; the remaining overloads fill in null or false for whatever
        /// they omit.
        /// </summary>
        public SRSLambertConformalConic2SPMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        /// <summary>
        /// Equivalent to the three-argument form with defaultParameters false.
        /// </summary>
        public SRSLambertConformalConic2SPMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        /// <summary>
        /// The factory is passed as null and defaults are off, so only the six parameter types are
        /// registered.
        /// </summary>
        public SRSLambertConformalConic2SPMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
            Construct(this, paramTypeProvider, null, false);
        }

        /// <summary>
        /// Passes null provider, null factory and false, leaving type lookup with no supplied
        /// provider or factory.
        /// </summary>
        public SRSLambertConformalConic2SPMethod()
        {
            Construct(this, null, null, false);
        }
        #endregion public ctor

        #region public static methods to help construct an instance, which is meant to be shared by IOgcCartographicProjectionMethod and SRSCartographicProjectionMethod

        /// <summary>
        /// Static and interface-typed, so it can configure any IOgcCartographicProjectionMethod the
        /// same way; the constructors pass this. Provider and factory are handed unchanged to each
        /// GetParameterType and CreateParameter call.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            // After the ID is set, the method is cast to IOgcTransformationMethod and flagged
            // reversible. The cast throws InvalidCastException if that interface is not
            // implemented.
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.LambertConformalConic_2SP);

            ((IOgcTransformationMethod)method).SetReversible(true); 

            // add default and optional cartographic projection parameter types

            // northing at false origin parameter
            IOgcCartographicProjectionParameterType northingAtFalseOriginParameterType;
            // Each fetched type is stored in a local so the default block can pair it with a
            // value, keeping default parameters tied to the very types registered here.
            northingAtFalseOriginParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_false_origin);
            // The false origin's northing, easting, longitude and latitude are registered first,
            // then the two standard parallels; defaults are added in the same order.
            method.AddParameterType(northingAtFalseOriginParameterType);

            // easting at false origin parameter
            IOgcCartographicProjectionParameterType eastingAtFalseOriginParameterType;
            eastingAtFalseOriginParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_false_origin);
            method.AddParameterType(eastingAtFalseOriginParameterType);

            // longitude of false origin parameter
            IOgcCartographicProjectionParameterType longitudeOfFalseOriginParameterType;
            longitudeOfFalseOriginParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_false_origin);
            method.AddParameterType(longitudeOfFalseOriginParameterType);

            // latitude of false origin parameter
            IOgcCartographicProjectionParameterType latitudeOfFalseOriginParameterType;
            latitudeOfFalseOriginParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_false_origin);
            method.AddParameterType(latitudeOfFalseOriginParameterType);

            // latitude Of 1st standard parallel parameter
            IOgcCartographicProjectionParameterType latitudeOfFirstStdParallelParameterType;
            // The first and second standard parallels are registered as two separate types, so
            // each gets its own default below.
            latitudeOfFirstStdParallelParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel);
            method.AddParameterType(latitudeOfFirstStdParallelParameterType);

            // latitude Of 2nd standard parallel parameter
            IOgcCartographicProjectionParameterType latitudeOfSecondStdParallelParameterType;
            latitudeOfSecondStdParallelParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel);
            method.AddParameterType(latitudeOfSecondStdParallelParameterType);

            // default parameters
            if (defaultParameters)
            {
                // add default parameters
                IOgcCartographicProjectionParameter defaultParameter;

                #region add default parameters for parameter value Lambert Conformal Conic

                // northingAtFalseOriginParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, northingAtFalseOriginParameterType, 0);
                // Only executed when defaultParameters is true. Otherwise the method holds six
                // types and no default values.
                method.AddDefaultParameter(defaultParameter);

                // eastingAtFalseOriginParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, eastingAtFalseOriginParameterType, 0);
                method.AddDefaultParameter(defaultParameter);

                // longitudeOfFalseOriginParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, longitudeOfFalseOriginParameterType, 0);
                method.AddDefaultParameter(defaultParameter);

                // latitudeOfFalseOriginParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, latitudeOfFalseOriginParameterType, 0);
                method.AddDefaultParameter(defaultParameter);

                // latitudeOfFirstStdParallelParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, latitudeOfFirstStdParallelParameterType, 0);
                // The first standard parallel defaults to 0, like every other value in this block.
                method.AddDefaultParameter(defaultParameter);

                // latitudeOfSecondStdParallelParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, latitudeOfSecondStdParallelParameterType, 0);
                // The second standard parallel is the last default added and is also 0. This
                // method registers no scale factor, so no default of 1 appears here.
                method.AddDefaultParameter(defaultParameter);


                #endregion

            }
        }
        #endregion public static methods to help construct an instance, which is meant to be shared by IOgcCartographicProjectionMethod and SRSCartographicProjectionMethod

        /// <summary>
        /// Returns null for any projection without reading the argument.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }
    }
}
