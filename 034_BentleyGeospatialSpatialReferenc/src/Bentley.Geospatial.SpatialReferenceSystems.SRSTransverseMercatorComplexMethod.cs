/*
 * Configures a complex Transverse Mercator projection method object. All constructors call the
 * static Construct, which sets the method ID, marks the method reversible and registers five
 * natural-origin parameter types. It adds one default per type only when the defaults flag is
 * true. The constructors differ only in the provider, factory and flag they forward, and if
 * Construct throws, the constructor disposes the object through the base class before the
 * exception continues. Construct is public and static and accepts any
 * IOgcCartographicProjectionMethod.
 */
using System;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
	/// <summary>
	/// Implements the complex Transverse Mercator projection method.
	/// </summary>
	public class SRSTransverseMercatorComplexMethod : SRSCartographicProjectionMethod
    {
        public SRSTransverseMercatorComplexMethod(
            bool defaultParameters):
        base()
		{
			// Becomes true only after Construct returns normally; the finally block relies on it
			// to dispose on failure, and since there is no catch the exception still reaches the
			// caller.
			bool deleteMeSafely = false;
			try
			{
                // With both provider and factory null, lookups are left to
                // SRSCartographicProjectionParameter.
                Construct(this, null, null, defaultParameters);
				deleteMeSafely = true;
			}
			finally
			{
				// Taken only when Construct threw; base.Dispose() is the base class's
				// parameterless Dispose, not the one declared in this class.
				if (false == deleteMeSafely)
				{
					base.Dispose();
				}
			}
        }

        /// <summary>
        /// Provider and factory are forwarded to every parameter-type lookup, and the factory also
        /// to every default value when the flag is true.
        /// </summary>
        public SRSTransverseMercatorComplexMethod(
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory                            objectFactory,
            bool                                            defaultParameters) :
        base()
        {
			bool deleteMeSafely = false;
			try
			{
                Construct(this, paramTypeProvider, objectFactory, defaultParameters);
				deleteMeSafely = true;
			}
			finally
			{
				if (false == deleteMeSafely)
				{
					base.Dispose();
				}
			}
        }

        /// <summary>
        /// Defaults are off, so CreateParameter is never called and the factory is used only for
        /// the five type lookups.
        /// </summary>
        public SRSTransverseMercatorComplexMethod(
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory                            objectFactory):
        base()
        {
			bool deleteMeSafely = false;
			try
			{
                Construct(this, paramTypeProvider, objectFactory, false);
				deleteMeSafely = true;
			}
			finally
			{
				if (false == deleteMeSafely)
				{
					base.Dispose();
				}
			}
        }

        /// <summary>
        /// With a null factory and no defaults, the result is five parameter types and no default
        /// values.
        /// </summary>
        public SRSTransverseMercatorComplexMethod(
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider):
        base()
        {
			bool deleteMeSafely = false;
			try
			{
                Construct(this, paramTypeProvider, null, false);
				deleteMeSafely = true;
			}
			finally
			{
				if (false == deleteMeSafely)
				{
					base.Dispose();
				}
			}
        }

        /// <summary>
        /// All null and defaults off; the same result as the bool constructor given false.
        /// </summary>
        public SRSTransverseMercatorComplexMethod():
        base()
        {
			bool deleteMeSafely = false;
			try
			{
                Construct(this, null, null, false);
				deleteMeSafely = true;
			}
			finally
			{
				if (false == deleteMeSafely)
				{
					base.Dispose();
				}
			}
        }

		/// <summary>
		/// For example, defaultParameters true gives five types and five defaults (scale 1.0, false
		/// northing 0.0, false easting 0.0, origin latitude 0.0, origin longitude 1.0), while false
		/// gives the five types and nothing else.
		/// </summary>
		public static void Construct(
            IOgcCartographicProjectionMethod         method,
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory                     objectFactory,
			bool defaultParameters)
		{
			// Create methid with the appropriate 'tuples' (of filled or empty fields as needed).
			method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercatorComplex);

			// OGC 01-009: Transverse Mercator is forward and inverse
			method.SetReversible(true);

			// Add parameter types
			IOgcCartographicProjectionParameterType utmScaleFactorAtNatOriginParameterType = SRSCartographicProjectionParameter.GetParameterType(
				paramTypeProvider,
				objectFactory,
				IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin);
			method.AddParameterType(utmScaleFactorAtNatOriginParameterType);

			IOgcCartographicProjectionParameterType utmFalseNorthingParameterType = SRSCartographicProjectionParameter.GetParameterType(
				paramTypeProvider,
				objectFactory,
				IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
			method.AddParameterType(utmFalseNorthingParameterType);

			IOgcCartographicProjectionParameterType utmFalseEastingParameterType = SRSCartographicProjectionParameter.GetParameterType(
				paramTypeProvider,
				objectFactory,
				IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
			method.AddParameterType(utmFalseEastingParameterType);

			IOgcCartographicProjectionParameterType utmLatitudeOfNaturalOriginParameterType = SRSCartographicProjectionParameter.GetParameterType(
				paramTypeProvider,
				objectFactory,
                IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
			method.AddParameterType(utmLatitudeOfNaturalOriginParameterType);

			// Fifth and last type; there is no unconditional default, so with the flag off the
			// method carries no values at all.
			IOgcCartographicProjectionParameterType utmMidMeridianParameterType = SRSCartographicProjectionParameter.GetParameterType(
				paramTypeProvider,
				objectFactory,
				IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
			method.AddParameterType(utmMidMeridianParameterType);

			// Add default parameters
			if (true == defaultParameters)
			{
				IOgcCartographicProjectionParameter utmScaleFactorAtNatOrigin = SRSCartographicProjectionParameter.CreateParameter(
					objectFactory, utmScaleFactorAtNatOriginParameterType, 1.0);
				method.AddDefaultParameter(utmScaleFactorAtNatOrigin);

				IOgcCartographicProjectionParameter utmFalseNorthing = SRSCartographicProjectionParameter.CreateParameter(
					objectFactory, utmFalseNorthingParameterType, 0.0);
				method.AddDefaultParameter(utmFalseNorthing);

				IOgcCartographicProjectionParameter utmFalseEasting = SRSCartographicProjectionParameter.CreateParameter(
					objectFactory, utmFalseEastingParameterType, 0.0);
				method.AddDefaultParameter(utmFalseEasting);

				IOgcCartographicProjectionParameter utmLatitudeOfNatOrigin = SRSCartographicProjectionParameter.CreateParameter(
                    objectFactory, utmLatitudeOfNaturalOriginParameterType, 0.0);
				method.AddDefaultParameter(utmLatitudeOfNatOrigin);

				// This default is 1.0, as is the scale factor default; the other three defaults in this block are 0.0.
				IOgcCartographicProjectionParameter utmMidMeridian = SRSCartographicProjectionParameter.CreateParameter(
					objectFactory, utmMidMeridianParameterType, 1.0);
				method.AddDefaultParameter(utmMidMeridian);
			}
		}

		public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
		{
			return null;
        }

        /// <summary>
        /// Suppresses finalization for this instance and then calls the inherited Dispose(bool)
        /// with false; the constructors' failure path uses base.Dispose() instead.
        /// </summary>
        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
            Dispose(false);
        }
    };
}
