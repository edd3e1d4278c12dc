/*
 * Configures an Oblique Mercator (Hotine, azimuth at center) projection method object. Every
 * constructor funnels into the static Construct, which stamps the method ID, marks the method
 * reversible, registers six parameter types and, only when asked, adds six default values. The
 * constructors differ only in which parameter-type provider, object factory and defaults flag they
 * hand on, with null passed for any provider or factory not supplied. Only the constructors taking
 * a bool can request defaults. Each constructor disposes the partly built object through the base
 * class if Construct throws. Construct is public and static, so it can also configure any other
 * IOgcCartographicProjectionMethod passed to it.
 */
using System;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
	/// <summary>
	/// Implements the Hotine Oblique Mercator projection method defined at the projection center.
	/// </summary>
	public class SRSObliqueMercatorHotineAzimuthCenterMethod : SRSCartographicProjectionMethod
    {
        public SRSObliqueMercatorHotineAzimuthCenterMethod(
            bool defaultParameters):
        base()
		{
			// The flag turns true only after Construct returns, so the finally block can tell a
			// normal exit from an exception without catching it; a thrown exception still reaches
			// the caller after the cleanup below.
			bool deleteMeSafely = false;
			try
			{
                Construct(this, null, null, defaultParameters);
				deleteMeSafely = true;
			}
			finally
			{
				// Reached only when Construct threw; base.Dispose() explicitly names the base
				// class's parameterless Dispose, not the Dispose declared at the end of this
				// class.
				if (false == deleteMeSafely)
				{
					base.Dispose();
				}
			}
        }

        /// <summary>
        /// The provider and factory are passed unchanged to SRSCartographicProjectionParameter for
        /// every parameter-type lookup, and the factory also for every default value created.
        /// </summary>
        public SRSObliqueMercatorHotineAzimuthCenterMethod(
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
        /// Behaves like the three-argument form with defaultParameters false: the method gets its
        /// six parameter types and no default values.
        /// </summary>
        public SRSObliqueMercatorHotineAzimuthCenterMethod(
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
        /// The factory is passed as null and no defaults are created, so the factory is only ever
        /// handed to the type lookups.
        /// </summary>
        public SRSObliqueMercatorHotineAzimuthCenterMethod(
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
        /// Provider and factory are both null and defaults are off, which matches calling the bool
        /// constructor with false.
        /// </summary>
        public SRSObliqueMercatorHotineAzimuthCenterMethod():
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
		/// Construct works in a fixed order: set the ID, set reversibility, register the parameter
		/// types, then optionally add defaults built from those same type objects. For example,
		/// defaultParameters true yields six types and six defaults (false northing 0.0, scale 1.0,
		/// skew-grid angle 0.0, azimuth 0.0, center longitude 0.0, center latitude 90.0), while
		/// false yields the six types only.
		/// </summary>
		public static void Construct(
            IOgcCartographicProjectionMethod         method,
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory                     objectFactory,
			bool defaultParameters)
		{
			// Create methid with the appropriate 'tuples' (of filled or empty fields as needed).
			method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ObliqueMercator_HotineAzimuthCenter);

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
			// Sixth and last type; no easting parameter of any kind is registered by this method.
			method.AddParameterType(obliqueMercAngleFromRectangularToSkewGridParameterType);

			// Add default parameters
			if (true == defaultParameters)
			{
				// Default values are built with the factory alone; the provider plays no part in
				// creating them.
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

				// 90.0 here and 1.0 for the scale at center are the non-zero defaults in this method.
				IOgcCartographicProjectionParameter obliqueMercLatitudeOfCenter = SRSCartographicProjectionParameter.CreateParameter(
                    objectFactory, obliqueMercLatitudeOfCenterParameterType, 90.0);
				method.AddDefaultParameter(obliqueMercLatitudeOfCenter);
			}
		}

		public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
		{
			return null;
		}

        /// <summary>
        /// Suppresses finalization for this instance, then passes false to the inherited
        /// Dispose(bool) overload; the constructors' failure path reaches the base class's Dispose
        /// instead of this one.
        /// </summary>
        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
            Dispose(false);
        }
    };
}
