/*
 * Builds the equidistant conic projection-method object, the one type here that takes two standard
 * parallels. All five constructors differ only in which of provider, factory and defaults flag
 * they fix, and all route into the static Construct inside a guard that calls Destroy if it
 * throws. Construct records the method ID and reversibility, then registers six parameter types in
 * order. Only when requested does it add a 0.0 default for each of those six types.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    public class SRSEquidistentConicMethod : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// Both provider and factory are null here; the caller chooses only whether defaults are
        /// added.
        /// </summary>
        public
        SRSEquidistentConicMethod
        (
            [MarshalAs(UnmanagedType.U1)]
            bool defaultParameters
        )
        {
            // Set after Construct succeeds, so the finally block reaches Destroy only when
            // construction threw. The exception then keeps propagating because nothing catches it.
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
        /// Every argument is caller-supplied; the shorter overloads call Construct with nulls or
        /// false in its place.
        /// </summary>
        public
        SRSEquidistentConicMethod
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
        /// Registers the six parameter types but no defaults, since false is passed for the flag.
        /// </summary>
        public
        SRSEquidistentConicMethod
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
        /// No factory is given, so Construct and the helpers it calls receive null for it.
        /// </summary>
        public
        SRSEquidistentConicMethod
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
        /// Null provider, null factory and no defaults: only the ID, reversibility and six
        /// parameter types are set.
        /// </summary>
        public
        SRSEquidistentConicMethod()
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
        /// Works through the interface, so any IOgcCartographicProjectionMethod can be filled with
        /// this conic setup; the constructors pass this. The provider and factory are not checked
        /// here and go straight to the parameter helpers.
        /// </summary>
        public static void Construct (
            IOgcCartographicProjectionMethod                method,
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory                            objectFactory,
            [MarshalAs(UnmanagedType.U1)]
            bool                                           defaultParameters
        )
        {
            method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.EquidistentConic);
            // Declares that this method can be run in reverse.
            method.SetReversible (true);

            //   Get / Create the parameter types.

            IOgcCartographicProjectionParameterType     paramTypeOrigin_Lat = null;
            IOgcCartographicProjectionParameterType     paramTypeOrigin_Long = null;
            IOgcCartographicProjectionParameterType     paramTypeFalse_Easting = null;
            IOgcCartographicProjectionParameterType     paramTypeFalse_Northing = null;

            // The two parallel types sit after the four origin and offset types, making six in
            // all.
            IOgcCartographicProjectionParameterType     paramType_1st_Parallel = null;
            IOgcCartographicProjectionParameterType     paramType_2nd_Parallel = null;
            // Each GetParameterType result is handed to AddParameterType before the next is
            // fetched. The method therefore sees origin latitude, origin longitude, false easting,
            // false northing, first parallel, second parallel, in that order.
            paramTypeOrigin_Lat = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin); ;
            method.AddParameterType (paramTypeOrigin_Lat);
            paramTypeOrigin_Long = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin); ;
            method.AddParameterType (paramTypeOrigin_Long);
            paramTypeFalse_Easting = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting); ;
            method.AddParameterType (paramTypeFalse_Easting);
            paramTypeFalse_Northing = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing); ;
            method.AddParameterType (paramTypeFalse_Northing);

            paramType_1st_Parallel = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel); ;
            method.AddParameterType (paramType_1st_Parallel);
            paramType_2nd_Parallel = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel); ;
            method.AddParameterType (paramType_2nd_Parallel);

            // The default block mirrors the type block one for one; skipping it leaves six types
            // with no defaults.
            if (defaultParameters)
            {
                IOgcCartographicProjectionParameter     param = null;

                // A single variable is reused; each parameter is created from its registered type
                // with value 0.0.
                param = SRSCartographicProjectionParameter.CreateParameter (objectFactory, paramTypeOrigin_Lat, 0.0); ;
                method.AddDefaultParameter (param);
                param = SRSCartographicProjectionParameter.CreateParameter (objectFactory, paramTypeOrigin_Long, 0.0); ;
                method.AddDefaultParameter (param);
                param = SRSCartographicProjectionParameter.CreateParameter (objectFactory, paramTypeFalse_Easting, 0.0); ;
                method.AddDefaultParameter (param);
                param = SRSCartographicProjectionParameter.CreateParameter (objectFactory, paramTypeFalse_Northing, 0.0); ;
                method.AddDefaultParameter (param);

                // Both standard parallels default to 0.0 like the other four, so with defaults on
                // all six values start at zero.
                param = SRSCartographicProjectionParameter.CreateParameter (objectFactory, paramType_1st_Parallel, 0.0); ;
                method.AddDefaultParameter (param);
                param = SRSCartographicProjectionParameter.CreateParameter (objectFactory, paramType_2nd_Parallel, 0.0); ;
                method.AddDefaultParameter (param);
            }
        }

        /// <summary>
        /// Returns null whatever projection is passed; nothing is read from the argument.
        /// </summary>
        public static
        IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
        {
            return (null);
        }

        /// <summary>
        /// Stops the garbage collector from finalizing this object later, then calls Finalize at
        /// once through reflection. Because reflection dispatch is virtual, that runs the most
        /// derived override.
        /// </summary>
        public void FinalizeNow() { System.GC.SuppressFinalize(this); typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null); }
    };
};
