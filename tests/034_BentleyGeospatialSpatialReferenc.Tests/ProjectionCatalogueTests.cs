using System;
using System.Collections;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;
using Xunit;
using MethodID = Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID;
using ParamTypeID = Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID;

namespace Bentley.Geospatial.SpatialReferenceSystems.Tests
{
	public class ProjectionCatalogueTests
	{
		private static SRSCartographicProjection Projection(IOgcCartographicProjectionMethod method, params object[] values)
		{
			SRSCartographicProjection projection = new SRSCartographicProjection();
			projection.SetProjectionMethod(method);
			for (int i = 0; i < values.Length; i += 2)
			{
				IOgcCartographicProjectionParameterType type = method.GetParameterType((ParamTypeID)values[i]);
				Assert.True(projection.AddParameter(SRSCartographicProjectionParameter.CreateParameter(null, type, (double)values[i + 1])));
			}
			return projection;
		}

		/// <summary>
		/// The predefined catalogue fills a method with its id, its parameter types (with their value and unit types)
		/// and its defaults; an id it does not know leaves the method untouched.
		/// </summary>
		[Fact]
		public void CatalogueDefinesTransverseMercatorAndRefusesAnUnknownMethod()
		{
			SRSTransverseMercatorMethod method = new SRSTransverseMercatorMethod(true);
			Assert.Equal(MethodID.TransverseMercator, method.GetAuthorityIndependentID());
			Assert.True(method.IsReversible());
			Assert.Equal(5u, method.CountParameterTypes());
			Assert.Equal(IOgcUnit.OgcUnitType.Angular, method.GetParameterType(ParamTypeID.Longitude_of_natural_origin).GetUnitType());
			Assert.Equal(IOgcUnit.OgcUnitType.Linear, method.GetParameterType(ParamTypeID.False_easting).GetUnitType());
			Assert.Equal(5u, method.CountDefaultParameters());

			SRSCartographicProjectionMethod unknown = new SRSCartographicProjectionMethod();
			Assert.False(SRSPredefinedProjectionMethods.Construct(unknown, MethodID.UNDEFINED_PROJECTION, null, null, true));
			Assert.Equal(0u, unknown.CountParameterTypes());
		}

		/// <summary>
		/// A UTM zone equals the transverse Mercator projection with the zone's values, and not one whose false
		/// northing is the southern one; two transverse Mercator projections that differ in scale are not equal.
		/// </summary>
		[Fact]
		public void ComparesUtmWithTransverseMercatorAndFindsADifferentParameter()
		{
			double fifteenDegrees = 15.0 * Math.PI / 180.0;
			SRSCartographicProjection utm33 = Projection(new SRSUTMZonedSystemMethod(true), ParamTypeID.ZoneNumber, 33.0, ParamTypeID.Hemisphere, 1.0);
			SRSCartographicProjection tm = Projection(new SRSTransverseMercatorMethod(true), ParamTypeID.Longitude_of_natural_origin, fifteenDegrees,
				ParamTypeID.Scale_factor_at_natural_origin, 0.9996, ParamTypeID.False_easting, 500000.0);
			SRSCartographicProjection tmSouth = Projection(new SRSTransverseMercatorMethod(true), ParamTypeID.Longitude_of_natural_origin, fifteenDegrees,
				ParamTypeID.Scale_factor_at_natural_origin, 0.9996, ParamTypeID.False_easting, 500000.0, ParamTypeID.False_northing, 10000000.0);
			SRSCartographicProjection tmOtherScale = Projection(new SRSTransverseMercatorMethod(true), ParamTypeID.Longitude_of_natural_origin, fifteenDegrees,
				ParamTypeID.Scale_factor_at_natural_origin, 1.0, ParamTypeID.False_easting, 500000.0);

			Assert.True(utm33.IsEquivalentTo(tm));
			Assert.True(tm.IsEquivalentTo(utm33));
			ArrayList errors = new ArrayList();
			Assert.False(utm33.IsEquivalentTo(tmSouth, errors));
			Assert.Contains("False_northing", (string)Assert.Single(errors));

			errors.Clear();
			Assert.False(tm.IsEquivalentTo(tmOtherScale, errors));
			Assert.Contains("Scale_factor_at_natural_origin", (string)Assert.Single(errors));
		}
	
		/// <summary>
		/// Points on WGS 84 go through the UTM zone 33 north projection (ProjNET doing the math) and back: the
		/// central meridian on the equator is the false origin, and at 45 degrees north the northing is 0.9996 times
		/// the meridian arc (4984944.378 m); a method ProjNET does not compute refuses.
		/// </summary>
		[Fact]
		public void ProjectsGeographicPointsToUtmZone33()
		{
			SRSGeographicCoordinateReferenceSystem wgs84 = new SRSGeographicCoordinateReferenceSystem();
			SRSHorizontalDatum datum = new SRSHorizontalDatum();
			datum.SetEllipsoid(new SRSEllipsoid("WGS 84", 6378137.0, 298.257223563));
			wgs84.SetDatum(datum);
			SRSCartographicProjection utm33 = Projection(new SRSUTMZonedSystemMethod(true), ParamTypeID.ZoneNumber, 33.0, ParamTypeID.Hemisphere, 1.0);
			utm33.SetSource(wgs84);

			SRSCoordinate onEquator = new SRSCoordinate(15.0, 0.0, 0.0);
			Assert.True(utm33.Convert(onEquator));
			Assert.Equal(500000.0, onEquator.GetX(), 3);
			Assert.Equal(0.0, onEquator.GetY(), 3);

			SRSCoordinate at45 = new SRSCoordinate(15.0, 45.0, 0.0);
			Assert.True(utm33.Convert(at45));
			Assert.Equal(500000.0, at45.GetX(), 3);
			Assert.Equal(0.9996 * 4984944.378, at45.GetY(), 1);
			Assert.True(utm33.ConvertInverse(at45));
			Assert.Equal(45.0, at45.GetY(), 9);

			SRSCartographicProjection robinson = Projection(new SRSRobinsonMethod(true));
			robinson.SetSource(wgs84);
			Assert.False(robinson.Convert(new SRSCoordinate(15.0, 45.0, 0.0)));
		}

		/// <summary>
		/// A transverse Mercator projection given no scale factor takes the method's default, 1: at 45 degrees north on
		/// the central meridian the northing is the whole meridian arc (4984944.378 m).
		/// </summary>
		[Fact]
		public void TransverseMercatorWithoutAScaleFactorProjectsAtScaleOne()
		{
			SRSGeographicCoordinateReferenceSystem wgs84 = new SRSGeographicCoordinateReferenceSystem();
			SRSHorizontalDatum datum = new SRSHorizontalDatum();
			datum.SetEllipsoid(new SRSEllipsoid("WGS 84", 6378137.0, 298.257223563));
			wgs84.SetDatum(datum);
			SRSCartographicProjection tm = Projection(new SRSTransverseMercatorMethod(true), ParamTypeID.Longitude_of_natural_origin, 15.0 * Math.PI / 180.0,
				ParamTypeID.False_easting, 500000.0);
			tm.SetSource(wgs84);

			SRSCoordinate at45 = new SRSCoordinate(15.0, 45.0, 0.0);
			Assert.True(tm.Convert(at45));
			Assert.Equal(500000.0, at45.GetX(), 3);
			Assert.Equal(4984944.378, at45.GetY(), 1);
		}
}
}
