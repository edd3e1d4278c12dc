/*
 * Configures a Rectified Skew Orthomorphic (intersect origin) projection method object. Each
 * constructor delegates to the static Construct, which sets the method ID, flags the method as
 * reversible and registers seven parameter types. If the defaults flag is set, it adds seven
 * defaults, and in every case it adds a 1.0 default for the scale factor on the initial line. The
 * constructors differ only in the provider, factory and flag they forward; a constructor that sees
 * Construct throw disposes the object through the base class and lets the exception continue.
 * Construct is public and static, so it can fill in any IOgcCartographicProjectionMethod handed to
 * it.
 */
using System;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
	/// <summary>
	/// Implements the Rectified Skew Orthomorphic projection method.
	/// </summary>
	public class SRSRectifiedSkewOrthomorphicIntersectOriginMethod : SRSCartographicProjectionMethod
    {
        public SRSRectifiedSkewOrthomorphicIntersectOriginMethod(
            bool defaultParameters):
        base()
		{
			// Set to true only once Construct has finished; the finally block uses it instead of a
			// catch, so a failure triggers cleanup without swallowing the exception.
			bool deleteMeSafely = false;
			try
			{
                // A null provider and factory leave resolution to SRSCartographicProjectionParameter.
                Construct(this, null, null, defaultParameters);
				deleteMeSafely = true;
			}
			finally
			{
				// Only true when Construct threw; base.Dispose() calls the base class's
				// parameterless Dispose explicitly, bypassing this class's own Dispose.
				if (false == deleteMeSafely)
				{
					base.Dispose();
				}
			}
        }

        /// <summary>
        /// Full form: the provider goes to every type lookup in Construct, and the factory goes to
        /// every type lookup and every default value creation.
        /// </summary>
        public SRSRectifiedSkewOrthomorphicIntersectOriginMethod(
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
        /// Equivalent to the full form with defaultParameters false, so the method receives its
        /// seven types plus the one unconditional default.
        /// </summary>
        public SRSRectifiedSkewOrthomorphicIntersectOriginMethod(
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
        /// The factory is null and defaults are off; Construct still creates the
        /// scale-on-initial-line default, passing that null factory to CreateParameter.
        /// </summary>
        public SRSRectifiedSkewOrthomorphicIntersectOriginMethod(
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
        /// All inputs are null and defaults are off, so the result is seven parameter types and one
        /// default value of 1.0.
        /// </summary>
        public SRSRectifiedSkewOrthomorphicIntersectOriginMethod():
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

		public static void Construct(
            IOgcCartographicProjectionMethod         method,
            ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
            IOgcSRSObjectFactory                     objectFactory,
			bool defaultParameters)
		{
			// Create methid with the appropriate 'tuples' (of filled or empty fields as needed).
			method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.RectifiedSkewOrthomorphicIntersectOrigin);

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

			// The type looked up here is Easting_at_projection_centre; its default, added last
			// inside the flagged block, is 0.0.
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

			// The last type registered, and the one whose default is not governed by
			// defaultParameters.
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

				// Latitude of center defaults to 90.0 and the scale at center to 1.0; every other flagged
				// default is 0.0.
				IOgcCartographicProjectionParameter obliqueMercLatitudeOfCenter = SRSCartographicProjectionParameter.CreateParameter(
                    objectFactory, obliqueMercLatitudeOfCenterParameterType, 90.0);
				method.AddDefaultParameter(obliqueMercLatitudeOfCenter);

				IOgcCartographicProjectionParameter obliqueMercFalseEasting = SRSCartographicProjectionParameter.CreateParameter(
					objectFactory, obliqueMercFalseEastingParameterType, 0.0);
				method.AddDefaultParameter(obliqueMercFalseEasting);
			}

            // Sits after the flagged block, so this 1.0 default is added on every path, including
            // the constructors that pass false or a null factory.
            IOgcCartographicProjectionParameter obliqueMercScaleFactor = SRSCartographicProjectionParameter.CreateParameter(
                objectFactory, obliqueMercScaleFactorParameterType, 1.0);
			method.AddDefaultParameter(obliqueMercScaleFactor);
		}

		public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
		{
			return null;
		}

        /// <summary>
        /// Suppresses finalization for this instance, then calls the inherited Dispose(bool) with
        /// false; the constructors' failure path goes to the base Dispose instead.
        /// </summary>
        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
            Dispose(false);
        }
    };
}
