/*
 * Sets up the Lambert Conformal Conic (2SP Belgium) projection method with its
 * authority-independent ID, a reversible flag, six parameter types and, optionally, a zero default
 * for each type. All five constructors delegate to the static Construct. Construct fetches each
 * type from SRSCartographicProjectionParameter.GetParameterType using the caller's provider and
 * factory, then registers it on the method. When defaults are requested, CreateParameter builds
 * one value per type with the same factory, reusing the type objects fetched earlier.
 * CalculateGeographicDomain does not touch any of this and returns null.
 */
using System.Runtime.InteropServices;

using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Configured around a false origin and two standard parallels rather than a natural origin and
    /// scale factor; the class has no fields of its own.
    /// </summary>
    public class SRSLambertConformalConic2SPBelgiumMethod : SRSCartographicProjectionMethod
    {
        #region public ctor

        /// <summary>
        /// Provider and factory are left null, and the flag decides whether six zero defaults are
        /// added. The bool is marshalled as one byte.
        /// </summary>
        public SRSLambertConformalConic2SPBelgiumMethod([MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            Construct(this, null, null, defaultParameters);
        }

        /// <summary>
        /// Fullest overload; every other constructor here is this call with some arguments replaced
        /// by null or false.
        /// </summary>
        public SRSLambertConformalConic2SPBelgiumMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        /// <summary>
        /// Same as the three-argument constructor with defaultParameters false, so the method gets
        /// parameter types only.
        /// </summary>
        public SRSLambertConformalConic2SPBelgiumMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        /// <summary>
        /// Provider only; the factory goes to Construct as null and no defaults are added.
        /// </summary>
        public SRSLambertConformalConic2SPBelgiumMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
        {
            Construct(this, paramTypeProvider, null, false);
        }

        /// <summary>
        /// No provider, no factory and no defaults; what a null provider or factory means for type
        /// lookup is decided by GetParameterType.
        /// </summary>
        public SRSLambertConformalConic2SPBelgiumMethod()
        {
            Construct(this, null, null, false);
        }
        #endregion public ctor

        #region public static methods to help construct an instance, which is meant to be shared by IOgcCartographicProjectionMethod and SRSCartographicProjectionMethod

        /// <summary>
        /// Static and written against the interface, so the same setup applies to any
        /// IOgcCartographicProjectionMethod; the constructors pass this. Provider and factory are
        /// forwarded unchanged to every helper call below.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
        {
            // Sets the method ID, then casts to IOgcTransformationMethod to mark the method
            // reversible. An object that does not implement that interface makes the cast throw
            // InvalidCastException.
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.LambertConformalConic_2SP_Belgium);

            ((IOgcTransformationMethod)method).SetReversible(true); 

            // add default and optional cartographic projection parameter types

            // northing at false origin parameter
            IOgcCartographicProjectionParameterType northingAtFalseOriginParameterType;
            // Parameter types are fetched one at a time into locals that the default block reuses,
            // so each default parameter refers to the exact type object registered for it.
            northingAtFalseOriginParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_false_origin);
            // Registration order is northing and easting at false origin, then longitude and
            // latitude of false origin, then the first and second standard parallel. The defaults
            // follow the same order.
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
            latitudeOfFirstStdParallelParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel);
            method.AddParameterType(latitudeOfFirstStdParallelParameterType);

            // latitude Of 2nd standard parallel parameter
            IOgcCartographicProjectionParameterType latitudeOfSecondStdParallelParameterType;
            // The second standard parallel is its own parameter type, separate from the first, so
            // each latitude is registered and defaulted independently.
            latitudeOfSecondStdParallelParameterType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel);
            method.AddParameterType(latitudeOfSecondStdParallelParameterType);

            // default parameters
            if (defaultParameters)
            {
                // add default parameters
                IOgcCartographicProjectionParameter defaultParameter;

                #region add default parameters for parameter value Lambert Conformal Conic(2SP Belgium)

                // northingAtFalseOriginParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, northingAtFalseOriginParameterType, 0);
                // Runs only when defaultParameters is true. With false, the method keeps its six
                // types but gets no default values.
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
                // Both standard parallels default to 0, the same value as the latitude of false
                // origin.
                method.AddDefaultParameter(defaultParameter);

                // latitudeOfSecondStdParallelParameterType
                defaultParameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, latitudeOfSecondStdParallelParameterType, 0);
                // No scale factor type is registered for this method, so this sixth default is the
                // last one added and every default in this block is 0.
                method.AddDefaultParameter(defaultParameter);


                #endregion

            }
        }
        #endregion public static methods to help construct an instance, which is meant to be shared by IOgcCartographicProjectionMethod and SRSCartographicProjectionMethod


        /// <summary>
        /// Returns null whatever projection is passed; the argument is never read.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }
    }
}
