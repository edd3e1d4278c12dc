/*
 * Builds the projection-method object for the Cube projection. Every constructor calls the static
 * Construct, which sets the Cube method identifier and the reversible flag. Unlike the other
 * methods, it does not delegate to the base class; it registers four parameter types itself in a
 * fixed order and attaches default values. The latitude-of-projection-centre default is attached
 * regardless of the defaults flag, while the origin latitude, central meridian and scale factor
 * defaults are attached only when requested. A failed Construct disposes the half-built object,
 * and disposal runs through the base _Dispose from either Dispose or the finalizer.
 */
using System;

using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
    {
    public class SRSCubeMethod : SRSCartographicProjectionMethod
        {
        /// <summary>
        /// The provider and factory are null here. They are passed to GetParameterType and
        /// CreateParameter, which decide how a null collaborator is handled.
        /// </summary>
        public SRSCubeMethod(Boolean defaultParameters)
            {
            // This becomes true only once Construct returns without throwing.
            bool constructing = false;

            try
                {
                SRSCubeMethod.Construct(this, null, null, defaultParameters);

                constructing = true;
                }
            finally
                {
                if (!constructing)
                    {
                    // This runs only when Construct threw partway, possibly after some parameter
                    // types or defaults were already added. The exception still propagates
                    // afterwards.
                    this.Dispose();
                    }
                }
            }

        public SRSCubeMethod(
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory objectFactory, Boolean defaultParameters
            )
            {
            bool constructing = false;

            try
                {
                SRSCubeMethod.Construct(this, paramTypeProvider, objectFactory, defaultParameters);

                constructing = true;
                }
            finally
                {
                if (!constructing)
                    {
                    this.Dispose();
                    }
                }
            }

        /// <summary>
        /// defaultParameters is false here, so only the latitude-of-projection-centre default is
        /// added.
        /// </summary>
        public SRSCubeMethod(
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory objectFactory
            )
            {
            bool constructing = false;

            try
                {
                SRSCubeMethod.Construct(this, paramTypeProvider, objectFactory, false);

                constructing = true;
                }
            finally
                {
                if (!constructing)
                    {
                    this.Dispose();
                    }
                }
            }

        /// <summary>
        /// This uses a null factory and no optional defaults. Construct still creates the
        /// projection-centre default with that null factory.
        /// </summary>
        public SRSCubeMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
            {
            bool constructing = false;

            try
                {
                SRSCubeMethod.Construct(this, paramTypeProvider, null, false);

                constructing = true;
                }
            finally
                {
                if (!constructing)
                    {
                    this.Dispose();
                    }
                }
            }

        public SRSCubeMethod()
            {
            bool constructing = false;

            try
                {
                SRSCubeMethod.Construct(this, null, null, false);

                constructing = true;
                }
            finally
                {
                if (!constructing)
                    {
                    this.Dispose();
                    }
                }
            }

        #region Implementation

        /// <summary>
        /// This hides the base Construct with new and configures any
        /// IOgcCartographicProjectionMethod passed in. Because it does not call the base Construct,
        /// every parameter type and default the Cube method has comes from the steps below.
        /// </summary>
        public static new void Construct(
            IOgcCartographicProjectionMethod method,
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory objectFactory, Boolean defaultParameters
            )
            {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Cube);
            ((IOgcTransformationMethod)(method)).SetReversible(true);

            // NOTE: Cube requires Latitude of centerline parameter, so do not call base class Add Params, but do all separately in this order
            IOgcCartographicProjectionParameterType latOrigin,
                                                    lonCentralMeridian,
                                                    scaleFactor,
                                                    latCenterLine;


            // Each parameter type is fetched by its OGC parameter type ID and added at once. The
            // method's type list therefore ends up ordered as latitude of natural origin,
            // longitude of natural origin, scale factor at natural origin, then latitude of
            // projection centre.
            latOrigin = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
            method.AddParameterType(latOrigin);

            lonCentralMeridian = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            method.AddParameterType(lonCentralMeridian);

            scaleFactor = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin);
            method.AddParameterType(scaleFactor);

            // This fourth type is what the Cube method adds beyond the three natural-origin types.
            // The same object is reused below as the type of its default value.
            latCenterLine = SRSCartographicProjectionParameter.GetParameterType( paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre );
            method.AddParameterType(latCenterLine);

            // add default params
            if (defaultParameters)
                {
                // The origin latitude and central meridian default to 0, and the scale factor
                // defaults to 1.
                IOgcCartographicProjectionParameter latProjOrigin = SRSCartographicProjectionParameter.CreateParameter(
                                                                        objectFactory,
                                                                        latOrigin,
                                                                        0 );
                // Defaults are created from the same type objects registered above, so each
                // default value matches a registered type.
                method.AddDefaultParameter(latProjOrigin);

                IOgcCartographicProjectionParameter lonProjOrigin = SRSCartographicProjectionParameter.CreateParameter(
                                                                        objectFactory,
                                                                        lonCentralMeridian,
                                                                        0 );
                method.AddDefaultParameter(lonProjOrigin);

                IOgcCartographicProjectionParameter scaleOrigin = SRSCartographicProjectionParameter.CreateParameter(
                                                                        objectFactory,
                                                                        scaleFactor,
                                                                        1 );
                // With defaultParameters true, this code adds four defaults in order: latitude of
                // origin 0, central meridian 0, scale factor 1, then latitude of projection centre
                // 0.
                method.AddDefaultParameter(scaleOrigin);
                }

            // latCenterline default param is always added
            IOgcCartographicProjectionParameter latCenterParam = SRSCartographicProjectionParameter.CreateParameter(
                                                                    objectFactory,
                                                                    latCenterLine,
                                                                    0 );
            // Because it sits after the conditional block, this is always the last default added.
            // With defaultParameters false it is the only default, with value 0.
            method.AddDefaultParameter(latCenterParam);


            }


        /// <summary>
        /// Null is returned for every projection, so no geographic domain is computed for Cube and
        /// callers must handle null.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
            {
            return (null);
            }

        #endregion


        #region DISPOSAL
        /// <summary>
        /// The finalizer calls Dispose, taking the same route as an explicit call, with true passed
        /// to _Dispose.
        /// </summary>
        ~SRSCubeMethod()
            {
            Dispose();
            }

            /// <summary>
            /// method to free up resources for the IOgcCubeMethod object.  Invoke this method if you
            /// wish to free the memory immediately, rather than waiting for garbage collection
            /// </summary>
        public void Dispose()
            {
            // Finalization is suppressed before releasing, so a later garbage collection does not
            // run Dispose a second time.
            GC.SuppressFinalize(this);

            _Dispose(true);
            }

        #endregion

        }

    }
