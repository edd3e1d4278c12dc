/*
 * Builds the projection-method object for the Craster parabolic projection. Each constructor
 * forwards to the static Construct, which assigns the CrasterParabolic method identifier, marks
 * the method reversible, and then calls the base class Construct to add parameter types using the
 * given provider, factory and defaults flag. If Construct throws, the constructor's finally block
 * disposes the object before the exception continues to the caller. Cleanup is done by the base
 * _Dispose, invoked from Dispose or from the finalizer.
 */
using System;

using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
    {
    public class SRSCrasterParabolicMethod : SRSCartographicProjectionMethod
        {
        /// <summary>
        /// Only the defaults flag is caller-controlled; null provider and factory go straight into
        /// the base Construct, which decides how to handle them.
        /// </summary>
        public SRSCrasterParabolicMethod(Boolean defaultParameters)
            {
            // This records whether Construct finished. It remains false if Construct throws, which
            // triggers disposal below.
            bool constructing = false;

            try
                {
                SRSCrasterParabolicMethod.Construct(this, null, null, defaultParameters);

                constructing = true;
                }
            finally
                {
                if (!constructing)
                    {
                    // Disposal happens only after a failed Construct, and the original exception
                    // still leaves the constructor.
                    this.Dispose();
                    }
                }
            }

        public SRSCrasterParabolicMethod(
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory objectFactory, Boolean defaultParameters
            )
            {
            bool constructing = false;

            try
                {
                SRSCrasterParabolicMethod.Construct(this, paramTypeProvider, objectFactory, defaultParameters);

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
        /// This is identical to the three-argument form with defaultParameters set to false.
        /// </summary>
        public SRSCrasterParabolicMethod(
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory objectFactory
            )
            {
            bool constructing = false;

            try
                {
                SRSCrasterParabolicMethod.Construct(this, paramTypeProvider, objectFactory, false);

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
        /// The object factory is null in this overload, and no default parameters are added.
        /// </summary>
        public SRSCrasterParabolicMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
            {
            bool constructing = false;

            try
                {
                SRSCrasterParabolicMethod.Construct(this, paramTypeProvider, null, false);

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

        public SRSCrasterParabolicMethod()
            {
            bool constructing = false;

            try
                {
                SRSCrasterParabolicMethod.Construct(this, null, null, false);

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
        /// This static method hides the base Construct via new and accepts any
        /// IOgcCartographicProjectionMethod, turning it into a Craster parabolic method. It sets
        /// the identifier and the reversible flag, and only then runs the base parameter setup.
        /// </summary>
        public static new void Construct(
            IOgcCartographicProjectionMethod method,
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory objectFactory, Boolean defaultParameters
            )
            {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.CrasterParabolic);
            ((IOgcTransformationMethod)(method)).SetReversible(true);

            // call Base Class Add Parameter types
            SRSCartographicProjectionMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            }


        /// <summary>
        /// The projection argument is unused, and the result is null in every case, so callers must
        /// be ready for a missing domain.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
            {
            return (null);
            }

        #endregion


        #region DISPOSAL
        /// <summary>
        /// The finalizer runs the same Dispose as user code, so _Dispose receives true on this path
        /// too.
        /// </summary>
        ~SRSCrasterParabolicMethod()
            {
            Dispose();
            }

            /// <summary>
            /// method to free up resources for the IOgcCrasterParabolicMethod object.  Invoke this method if you
            /// wish to free the memory immediately, rather than waiting for garbage collection
            /// </summary>
        public void Dispose()
            {
            // Calling SuppressFinalize before _Dispose stops the finalizer from repeating Dispose
            // on an object already released explicitly.
            GC.SuppressFinalize(this);

            _Dispose(true);
            }

        #endregion

        }
    }
