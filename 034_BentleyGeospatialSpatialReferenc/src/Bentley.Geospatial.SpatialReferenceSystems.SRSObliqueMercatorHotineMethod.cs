/*
 * Configures a Hotine Oblique Mercator projection method object. Every constructor runs the static
 * Construct, which sets the method ID, marks the method reversible and registers seven parameter
 * types. It then adds seven defaults only when requested, and always adds a 1.0 default for the
 * scale factor on the initial line. The constructors vary only in the provider, factory and
 * defaults flag they pass, and each one disposes the half-built object through the base class if
 * Construct throws. Being public and static, Construct can configure any
 * IOgcCartographicProjectionMethod, not only an instance of this class.
 */
using System;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
	/// <summary>
	/// Implements the Hotine Oblique Mercator projection method.
	/// </summary>
	public class SRSObliqueMercatorHotineMethod : SRSCartographicProjectionMethod
    {
        public SRSObliqueMercatorHotineMethod(
            bool defaultParameters):
        base()
		{
			// Stays false until Construct returns; if Construct throws, the finally block sees
			// false and releases the object, and the exception keeps propagating because nothing
			// catches it.
			bool deleteMeSafely = false;
			try
			{
                // A null provider and factory leave type resolution to SRSCartographicProjectionParameter.
                Construct(this, null, null, defaultParameters);
				deleteMeSafely = true;
			}
			finally
			{
				// base.Dispose() explicitly targets the base class's parameterless Dispose rather
				// than the Dispose declared in this class.
				if (false == deleteMeSafely)
				{
					base.Dispose();
				}
			}
        }

        /// <summary>
        /// The provider and factory are forwarded to every GetParameterType call, and the factory
        /// also goes to every CreateParameter call.
        /// </summary>
        public SRSObliqueMercatorHotineMethod(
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
        /// The defaults flag is fixed at false, so the result has seven parameter types and only
        /// the unconditional scale-factor default.
        /// </summary>
        public SRSObliqueMercatorHotineMethod(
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
        /// Null factory with defaults off; the factory still reaches CreateParameter for the
        /// unconditional scale default, so that call receives null.
        /// </summary>
        public SRSObliqueMercatorHotineMethod(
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
        /// Everything is null and defaults are off, yet CreateParameter still runs once, with a
        /// null factory, for the scale on the initial line.
        /// </summary>
        public SRSObliqueMercatorHotineMethod():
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
		/// For example, with defaultParameters true the method ends with seven types and eight
		/// defaults (seven from the flagged block plus the scale on the initial line). With false,
		/// it ends with seven types and one default, 1.0 for the scale on the initial line.
		/// </summary>
		public static void Construct(
            IOgcCartographicProjectionMethod         method,
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory                     objectFactory,
			bool defaultParameters)
		{
			// Create methid with the appropriate 'tuples' (of filled or empty fields as needed).
			method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ObliqueMercator_Hotine);

			// OGC 01-009: Oblique Mercator is forward and inverse
			method.SetReversible(true);

			// Add parameter types
			IOgcCartographicProjectionParameterType obliqueMercScaleFactorAtCenterParameterType = SRSCartographicProjectionParameter.GetParameterType(
				paramTypeProvider,
				objectFactory,
				IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin);
			method.AddParameterType(obliqueMercScaleFactorAtCenterParameterType);

			IOgcCartographicProjectionParameterType obliqueMercFalseNorthingParameterType = SRSCartographicProjectionParameter.GetParameterType(
				paramTypeProvider,
				objectFactory,
				IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
			method.AddParameterType(obliqueMercFalseNorthingParameterType);

			IOgcCartographicProjectionParameterType obliqueMercFalseEastingParameterType = SRSCartographicProjectionParameter.GetParameterType(
				paramTypeProvider,
				objectFactory,
				IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_projection_centre);
			method.AddParameterType(obliqueMercFalseEastingParameterType);

			IOgcCartographicProjectionParameterType obliqueMercLatitudeOfCenterParameterType = SRSCartographicProjectionParameter.GetParameterType(
				paramTypeProvider,
				objectFactory,
                IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre);
			method.AddParameterType(obliqueMercLatitudeOfCenterParameterType);

			IOgcCartographicProjectionParameterType obliqueMercLongitudeOfCenterParameterType = SRSCartographicProjectionParameter.GetParameterType(
				paramTypeProvider,
				objectFactory,
                IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre);
			method.AddParameterType(obliqueMercLongitudeOfCenterParameterType);

			IOgcCartographicProjectionParameterType obliqueMercAzimuthOfInitialLineParameterType = SRSCartographicProjectionParameter.GetParameterType(
				paramTypeProvider,
				objectFactory,
                IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_of_initial_line);
			method.AddParameterType(obliqueMercAzimuthOfInitialLineParameterType);

			IOgcCartographicProjectionParameterType obliqueMercAngleFromRectangularToSkewGridParameterType = SRSCartographicProjectionParameter.GetParameterType(
				paramTypeProvider,
				objectFactory,
                IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Angle_from_Rectified_to_Skew_Grid);
			method.AddParameterType(obliqueMercAngleFromRectangularToSkewGridParameterType);

			// Registered last, and the only type whose default is added whatever defaultParameters
			// says.
			IOgcCartographicProjectionParameterType obliqueMercScaleFactorParameterType = SRSCartographicProjectionParameter.GetParameterType(
				paramTypeProvider,
				objectFactory,
                IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_initial_line);
			method.AddParameterType(obliqueMercScaleFactorParameterType);

			// Add default parameters
			if (true == defaultParameters)
			{
				IOgcCartographicProjectionParameter obliqueMercFalseNorthing = SRSCartographicProjectionParameter.CreateParameter(
					objectFactory, obliqueMercFalseNorthingParameterType, 0.0);
				method.AddDefaultParameter(obliqueMercFalseNorthing);

				IOgcCartographicProjectionParameter obliqueMercScaleFactorAtCenter = SRSCartographicProjectionParameter.CreateParameter(
					objectFactory, obliqueMercScaleFactorAtCenterParameterType, 1.0);
				method.AddDefaultParameter(obliqueMercScaleFactorAtCenter);

				IOgcCartographicProjectionParameter obliqueMercAngleFromRectangularToSkewGrid = SRSCartographicProjectionParameter.CreateParameter(
                    objectFactory, obliqueMercAngleFromRectangularToSkewGridParameterType, 0.0);
				method.AddDefaultParameter(obliqueMercAngleFromRectangularToSkewGrid);

				IOgcCartographicProjectionParameter obliqueMercAzimuthOfInitialLine = SRSCartographicProjectionParameter.CreateParameter(
                    objectFactory, obliqueMercAzimuthOfInitialLineParameterType, 0.0);
				method.AddDefaultParameter(obliqueMercAzimuthOfInitialLine);

				IOgcCartographicProjectionParameter obliqueMercLongitudeOfCenter = SRSCartographicProjectionParameter.CreateParameter(
                    objectFactory, obliqueMercLongitudeOfCenterParameterType, 0.0);
				method.AddDefaultParameter(obliqueMercLongitudeOfCenter);

				// Latitude of center defaults to 90.0 and the scale at center to 1.0; the other flagged
				// defaults are 0.0.
				IOgcCartographicProjectionParameter obliqueMercLatitudeOfCenter = SRSCartographicProjectionParameter.CreateParameter(
                    objectFactory, obliqueMercLatitudeOfCenterParameterType, 90.0);
				method.AddDefaultParameter(obliqueMercLatitudeOfCenter);

				// Added last within the block, after the latitude, although its type was
				// registered third.
				IOgcCartographicProjectionParameter obliqueMercFalseEasting = SRSCartographicProjectionParameter.CreateParameter(
					objectFactory, obliqueMercFalseEastingParameterType, 0.0);
				method.AddDefaultParameter(obliqueMercFalseEasting);
			}

            // This call is outside the defaultParameters check, so every construction path,
            // including those passing false, gives the method this 1.0 default; with a null
            // objectFactory this call receives null as well.
            IOgcCartographicProjectionParameter obliqueMercScaleFactor = SRSCartographicProjectionParameter.CreateParameter(
                objectFactory, obliqueMercScaleFactorParameterType, 1.0);
			method.AddDefaultParameter(obliqueMercScaleFactor);
		}

		public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
		{
			return null;
		}

        /// <summary>
        /// Suppresses finalization for this instance before handing off to the inherited
        /// Dispose(bool) with false; the constructors' cleanup path calls base.Dispose() and does
        /// not come through here.
        /// </summary>
        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
            Dispose(false);
        }
    };
}
