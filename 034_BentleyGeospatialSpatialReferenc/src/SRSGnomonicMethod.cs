/*
 * Sets up the gnomonic projection-method object through one static Construct shared by all
 * constructor overloads. The overloads only decide whether a provider, a factory and default
 * values are supplied, and each one calls the inherited Destroy if Construct throws. Construct
 * fixes the method ID and reversibility, then obtains and registers four parameter types in a set
 * order. If defaults are wanted, it attaches a 0.0 value for each.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Cartographic projection method for gnomonic. Its parameter types are origin latitude, origin
    /// longitude, false easting and false northing.
    /// </summary>
    public class SRSGnomonicMethod : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// Provider and factory are both left null; only the defaults choice is passed on.
        /// </summary>
        public
        SRSGnomonicMethod
        (
        [MarshalAs(UnmanagedType.U1)]
         bool defaultParameters
       )
        {
            // Stays false unless Construct returns normally, which is the only path where Destroy
            // is skipped. A thrown exception still leaves the constructor after cleanup.
            bool constructed = false;
            try
            {
                Construct (
                        this,
                        null,
                        null,
                        defaultParameters
                );
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    Destroy();
                }
            }
        }

        /// <summary>
        /// The general overload, taking every input Construct accepts.
        /// </summary>
        public
        SRSGnomonicMethod
        (
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory                            objectFactory,
            [MarshalAs(UnmanagedType.U1)]
            bool                                           defaultParameters
       )
        {
            bool constructed = false;
            try
            {
                Construct (
                        this,
                        paramTypeProvider,
                        objectFactory,
                        defaultParameters
                );
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    Destroy();
                }
            }
        }

        /// <summary>
        /// The defaults flag is fixed to false, so the object gets parameter types only.
        /// </summary>
        public
        SRSGnomonicMethod
        (
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory                            objectFactory
        )
        {
            bool constructed = false;
            try
            {
                Construct (
                    this,
                    paramTypeProvider,
                    objectFactory,
                    false
            );
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    Destroy();
                }
            }
        }

        /// <summary>
        /// Only a provider is given; the factory argument reaches Construct as null.
        /// </summary>
        public
        SRSGnomonicMethod
        (
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider
        )
        {
            bool constructed = false;
            try
            {
                Construct (
                        this,
                        paramTypeProvider,
                        null,
                        false
                );
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    Destroy();
                }
            }
        }

        /// <summary>
        /// No provider, no factory, no defaults.
        /// </summary>
        public
        SRSGnomonicMethod
        (
        )
        {
            bool constructed = false;
            try
            {
                Construct (
                        this,
                        null,
                        null,
                        false
                );
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    Destroy();
                }
            }
        }

        /// <summary>
        /// Static and interface-typed, so it can prepare any projection-method object, with this
        /// passed in from the constructors. The provider and factory pass through untouched, even
        /// when null.
        /// </summary>
        public static void Construct (
            IOgcCartographicProjectionMethod                method,
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory                            objectFactory,
            [MarshalAs(UnmanagedType.U1)]
            bool                                           defaultParameters
        )
        {
            method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Gnomonic);
            // Flags the method as reversible.
            method.SetReversible (true);

            //   Get / Create the parameter types.

            IOgcCartographicProjectionParameterType     paramTypeOrigin_Lat = null;
            IOgcCartographicProjectionParameterType     paramTypeOrigin_Long = null;
            // The offsets are False_easting and False_northing; the defaults are attached to these
            // type IDs.
            IOgcCartographicProjectionParameterType     paramTypeEasting_At_Origin = null;
            IOgcCartographicProjectionParameterType     paramTypeNorthing_At_Origin = null;
            // Each type is fetched and then registered before the next. Registration order is
            // therefore origin latitude, origin longitude, easting, northing.
            paramTypeOrigin_Lat = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin); ;
            method.AddParameterType (paramTypeOrigin_Lat);
            paramTypeOrigin_Long = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin); ;
            method.AddParameterType (paramTypeOrigin_Long);
            paramTypeEasting_At_Origin = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting); ;
            method.AddParameterType (paramTypeEasting_At_Origin);
            paramTypeNorthing_At_Origin = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing); ;
            method.AddParameterType (paramTypeNorthing_At_Origin);

            // Skipped when defaultParameters is false, leaving four types and no default values.
            if (defaultParameters)
            {
                IOgcCartographicProjectionParameter     param = null;

                // Each default reuses the type object registered above and carries 0.0, so all
                // four parameters start at zero.
                param = SRSCartographicProjectionParameter.CreateParameter (objectFactory, paramTypeOrigin_Lat, 0.0); ;
                method.AddDefaultParameter (param);
                param = SRSCartographicProjectionParameter.CreateParameter (objectFactory, paramTypeOrigin_Long, 0.0); ;
                method.AddDefaultParameter (param);
                param = SRSCartographicProjectionParameter.CreateParameter (objectFactory, paramTypeEasting_At_Origin, 0.0); ;
                method.AddDefaultParameter (param);
                param = SRSCartographicProjectionParameter.CreateParameter (objectFactory, paramTypeNorthing_At_Origin, 0.0); ;
                method.AddDefaultParameter (param);
            }
        }

        /// <summary>
        /// Returns null for any projection and never reads its argument.
        /// </summary>
        public static
        IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
        {
            return (null);
        }

        /// <summary>
        /// Suppresses later finalization, then immediately invokes Object.Finalize by reflection.
        /// Virtual dispatch makes this the runtime type's finalizer.
        /// </summary>
        public void FinalizeNow() { System.GC.SuppressFinalize(this); typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null); }
    };
};
