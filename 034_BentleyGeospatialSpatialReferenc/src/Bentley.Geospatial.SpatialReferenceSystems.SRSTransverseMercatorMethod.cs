/*
 * Configures a Transverse Mercator projection method object. Every constructor routes through the
 * static Construct, which sets the method ID and marks the method reversible. Construct then
 * registers five natural-origin parameter types: scale factor, false northing, false easting,
 * latitude and longitude. When the defaults flag is true, it adds one default value per type.
 * Constructors differ only in the provider, factory and flag they pass on; any of them disposes
 * the partly built object through the base class if Construct throws. Construct is public and
 * static, so callers can apply this configuration to any IOgcCartographicProjectionMethod.
 */
using System;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
	/// <summary>
	/// Implements the Transverse Mercator projection method.
	/// </summary>
	public partial class SRSTransverseMercatorMethod : SRSCartographicProjectionMethod
	{
        /// <summary>
        /// Passing null for the provider and factory leaves SRSCartographicProjectionParameter to choose how
        /// parameter types and values are obtained.
        /// </summary>
        public SRSTransverseMercatorMethod(
            bool defaultParameters):
        base()
		{
			// Flipped to true only after Construct completes; if Construct throws, the finally
			// block sees false and disposes the object, and the exception then propagates
			// unchanged.
			bool deleteMeSafely = false;
			try
			{
				Construct(this, null, null, defaultParameters);
				deleteMeSafely = true;
			}
			finally
			{
				if (false == deleteMeSafely)
				{
					// Runs only on the failure path and calls the base class's parameterless
					// Dispose explicitly, not the Dispose declared at the end of this class.
					base.Dispose();
				}
			}
        }

        /// <summary>
        /// Full form: the provider is used for every type lookup, and the factory for every type
        /// lookup and, when defaults are on, every value created.
        /// </summary>
        public SRSTransverseMercatorMethod(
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
        /// Defaults are off, so only the five parameter types are registered and the factory is
        /// used solely for their lookup.
        /// </summary>
        public SRSTransverseMercatorMethod(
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
        /// The factory is null here, so any object creation depends on how
        /// SRSCartographicProjectionParameter handles a null factory.
        /// </summary>
        public SRSTransverseMercatorMethod(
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
        /// Provider and factory are null with defaults off, which behaves the same as passing false
        /// to the bool constructor.
        /// </summary>
        public SRSTransverseMercatorMethod():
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
		/// For example, Construct(m, null, null, true) leaves m with five types and five defaults:
		/// scale 1.0, false northing 0.0, false easting 0.0, origin latitude 0.0 and origin
		/// longitude 1.0. Passing false leaves only the five types.
		/// </summary>
		public static void Construct(
            IOgcCartographicProjectionMethod         method,
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory                     objectFactory,
			bool defaultParameters)
		{
			// Create methid with the appropriate 'tuples' (of filled or empty fields as needed).
			method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercator);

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

			// Last of the five types; nothing is added outside the flagged block below, so a false
			// flag means no default values.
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

				// This default is 1.0, as is the scale factor default; the other three defaults here are 0.0.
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
        /// Suppresses finalization for this instance before calling Dispose(bool) with false; the
        /// constructors' failure path calls base.Dispose() and does not pass through here.
        /// </summary>
        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
            Dispose(false);
        }
    };
}
