using System;
using Bentley.EngineeringContent.Geometry;
using Bentley.Geospatial.SpatialReferenceSystems;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;
using Xunit;
using ParamTypeID = Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID;

namespace Bentley.Geospatial.GeometryConvert.Tests
{
	/// <summary>
	/// Geometry made in longitude and latitude on WGS 84 is reprojected to a transverse Mercator system (central
	/// meridian 9 degrees east, scale 0.9996, false easting 500000 m, false northing 200000 m). Values worked out
	/// by hand: on the central meridian the easting is the false easting; on the equator the northing is the false
	/// northing; at 45 degrees north on the central meridian the northing is the false northing plus 0.9996 times
	/// the WGS 84 meridian arc to 45 degrees (4984944.378 m); one degree of longitude on the equator is
	/// 111319.49 m on the ellipsoid, about 111275 m in the projection at 0.9996 scale (a little more, as the
	/// projection stretches away from the central meridian).
	/// </summary>
	public class GeometryConvertTests
	{
		private const double FalseEasting = 500000.0;
		private const double FalseNorthing = 200000.0;

		private static SRSGeographicCoordinateReferenceSystem Geographic(string name, double semiMajorAxis, double inverseFlattening)
		{
			SRSGeographicCoordinateReferenceSystem geographic = new SRSGeographicCoordinateReferenceSystem();
			geographic.SetName(name);
			SRSHorizontalDatum datum = new SRSHorizontalDatum();
			datum.SetEllipsoid(new SRSEllipsoid(name, semiMajorAxis, inverseFlattening));
			geographic.SetDatum(datum);
			return geographic;
		}

		private static SRSProjectedCoordinateReferenceSystem TransverseMercator(string name, SRSGeographicCoordinateReferenceSystem geographic)
		{
			return TransverseMercator(name, geographic, FalseEasting);
		}

		private static SRSProjectedCoordinateReferenceSystem TransverseMercator(string name, SRSGeographicCoordinateReferenceSystem geographic, double falseEasting)
		{
			SRSTransverseMercatorMethod method = new SRSTransverseMercatorMethod(true);
			SRSCartographicProjection projection = new SRSCartographicProjection();
			projection.SetProjectionMethod(method);
			projection.AddParameter(SRSCartographicProjectionParameter.CreateParameter(null, method.GetParameterType(ParamTypeID.Longitude_of_natural_origin), 9.0 * Math.PI / 180.0));
			projection.AddParameter(SRSCartographicProjectionParameter.CreateParameter(null, method.GetParameterType(ParamTypeID.Scale_factor_at_natural_origin), 0.9996));
			projection.AddParameter(SRSCartographicProjectionParameter.CreateParameter(null, method.GetParameterType(ParamTypeID.False_easting), falseEasting));
			projection.AddParameter(SRSCartographicProjectionParameter.CreateParameter(null, method.GetParameterType(ParamTypeID.False_northing), FalseNorthing));
			projection.SetSource(geographic);
			SRSProjectedCoordinateReferenceSystem projected = new SRSProjectedCoordinateReferenceSystem();
			projected.SetName(name);
			projected.SetGeographicCoordinateReferenceSystem(geographic);
			projected.SetProjection(projection);
			return projected;
		}

		private static ECPointValue Point(double x, double y, IOgcSpatialReference reference)
		{
			ECPointValue point = new ECPointValue(x, y, 0.0);
			point.SpatialReference = reference;
			return point;
		}

		[Fact]
		public void ReprojectsALineStringToTransverseMercator()
		{
			SRSGeographicCoordinateReferenceSystem wgs84 = Geographic("WGS84-" + Guid.NewGuid(), 6378137.0, 298.257223563);
			SRSProjectedCoordinateReferenceSystem tm = TransverseMercator("TM9-" + Guid.NewGuid(), wgs84);
			ECLineStringValue line = new ECLineStringValue(null, null, -1);
			line.SpatialReference = wgs84;
			line.Points.Add(Point(9.0, 0.0, wgs84));
			line.Points.Add(Point(10.0, 0.0, wgs84));
			line.Points.Add(Point(9.0, 45.0, null));

			IOgcLineString result = (IOgcLineString)GeometryConverter.GetOgcGeometryInSpatialReference(line, tm, 1.0);

			Assert.Same(tm, result.SpatialReference);
			Assert.Equal(3, result.Points.Count);
			IOgcPoint origin = (IOgcPoint)result.Points[0], east = (IOgcPoint)result.Points[1], north = (IOgcPoint)result.Points[2];
			Assert.Equal(FalseEasting, origin.X, 3);
			Assert.Equal(FalseNorthing, origin.Y, 3);
			Assert.Equal(FalseNorthing, east.Y, 3);
			Assert.InRange(east.X - FalseEasting, 111275.0, 111300.0);
			Assert.Equal(FalseEasting, north.X, 3);
			Assert.Equal(FalseNorthing + 0.9996 * 4984944.378, north.Y, 1);
			Assert.Same(tm, north.SpatialReference);
			// The source line keeps its coordinates.
			Assert.Equal(10.0, ((IOgcPoint)line.Points[1]).X);
		}

		/// <summary>
		/// The helper finds the system by its key in the shared dictionary (which asks the dictionaries added to it),
		/// and transforms a point into it.
		/// </summary>
		[Fact]
		public void HelperFindsTheSystemByKeyAndTransformsAPoint()
		{
			SRSGeographicCoordinateReferenceSystem wgs84 = Geographic("WGS84-" + Guid.NewGuid(), 6378137.0, 298.257223563);
			string key = "TM9-" + Guid.NewGuid();
			SRSProjectedCoordinateReferenceSystem tm = TransverseMercator(key, wgs84);
			SRSCachedDictionary.Instance().AddDictionary(new OneSystemDictionary(key, tm));
			SpatialReferenceHelper helper = new SpatialReferenceHelper();

			IOgcCoordinateReferenceSystem found = helper.GetSRS(key);
			Assert.Same(tm, found);
			Assert.Null(helper.GetSRS("none-" + Guid.NewGuid()));

			IOgcPoint point = (IOgcPoint)helper.TransformGeometry(Point(9.0, 30.0, wgs84), found);
			Assert.Equal(FalseEasting, point.X, 3);
			Assert.True(point.Y > FalseNorthing + 3.0e6);
		}

		/// <summary>
		/// A system on another ellipsoid gets no transformation (datum shifts are not computed), and the conversion
		/// says so rather than handing back unconverted coordinates.
		/// </summary>
		[Fact]
		public void RefusesASystemOnAnotherDatum()
		{
			SRSGeographicCoordinateReferenceSystem wgs84 = Geographic("WGS84-" + Guid.NewGuid(), 6378137.0, 298.257223563);
			SRSGeographicCoordinateReferenceSystem clarke = Geographic("Clarke1866-" + Guid.NewGuid(), 6378206.4, 294.9786982);
			SRSProjectedCoordinateReferenceSystem tmOnClarke = TransverseMercator("TM9-" + Guid.NewGuid(), clarke);

			Assert.Throws<InvalidOperationException>(() => GeometryConverter.GetOgcGeometryInSpatialReference(Point(9.0, 0.0, wgs84), tmOnClarke, 1.0));
		}

		/// <summary>
		/// Between two transverse Mercator systems that differ only in false easting (100 km), a circular arc is
		/// rebuilt through its transformed start, middle and end points: the same circle moved 100 km east, with the
		/// same start angle and sweep.
		/// </summary>
		[Fact]
		public void MovesACircularArcBetweenSystemsThatDifferInFalseEasting()
		{
			SRSGeographicCoordinateReferenceSystem wgs84 = Geographic("WGS84-" + Guid.NewGuid(), 6378137.0, 298.257223563);
			SRSProjectedCoordinateReferenceSystem west = TransverseMercator("TM9-" + Guid.NewGuid(), wgs84, FalseEasting);
			SRSProjectedCoordinateReferenceSystem east = TransverseMercator("TM9E-" + Guid.NewGuid(), wgs84, FalseEasting + 100000.0);
			ECArcValue arc = new ECArcValue(null, null, -1);
			arc.SpatialReference = west;
			arc.Center = Point(500000.0, 5000000.0, west);
			arc.PrimaryAxisLength = 200.0;
			arc.SecondaryAxisLength = 200.0;
			arc.StartAngle = 0.0;
			arc.SweepAngle = Math.PI / 2.0;
			arc.StartPoint = Point(500100.0, 5000000.0, west);
			arc.EndPoint = Point(500000.0, 5000100.0, west);

			IOgcArc moved = (IOgcArc)GeometryConverter.GetOgcGeometryInSpatialReference(arc, east, 1.0);

			Assert.Equal(600000.0, moved.Center.X, 3);
			Assert.Equal(5000000.0, moved.Center.Y, 3);
			Assert.Equal(200.0, moved.PrimaryAxisLength, 3);
			Assert.Equal(0.0, moved.StartAngle, 6);
			Assert.Equal(Math.PI / 2.0, moved.SweepAngle, 6);
			Assert.Equal(600000.0, moved.EndPoint.X, 3);
		}

		/// <summary>
		/// A transverse Mercator on a made datum (a = 6378000 m, 1/f = 297.5; central meridian 9 degrees east,
		/// scale 0.9996, false easting 500000 m) read from WKT through 034's converter, and points and a line
		/// in its geographic system reprojected to it. Worked out apart (Krueger's series on that ellipsoid):
		/// (9, 0) gives (500000, 0); (10, 0) gives (611278.261, 0); (9, 45) gives (500000, 4982781.215).
		/// </summary>
		[Fact]
		public void ReprojectsPointsAndALineToATransverseMercatorReadFromWKT()
		{
			string wkt = "PROJCS[\"Made_TM\",GEOGCS[\"Made_Geographic\",DATUM[\"Made_Datum_" + Guid.NewGuid().ToString("N") + "\",SPHEROID[\"Made_Spheroid\",6378000,297.5]],"
				+ "PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]],PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"latitude_of_origin\",0],"
				+ "PARAMETER[\"central_meridian\",9],PARAMETER[\"scale_factor\",0.9996],PARAMETER[\"false_easting\",500000],PARAMETER[\"false_northing\",0],UNIT[\"metre\",1]]";
			SRSWKTDictionaryBasedConverter converter = new SRSWKTDictionaryBasedConverter();
			converter.SetDictionary(new SRSCachedDictionary());
			converter.SetAuthorityIndependentObjectNameConverter(new SRSDefaultWKTNameConverter());
			IOgcProjectedCoordinateReferenceSystem tm = (IOgcProjectedCoordinateReferenceSystem)converter.CreateCoordinateReferenceSystemFromWKT(wkt);
			IOgcGeographicCoordinateReferenceSystem geographic = tm.GetGeographicCoordinateReferenceSystem();

			IOgcPoint onMeridian = (IOgcPoint)GeometryConverter.GetOgcGeometryInSpatialReference(Point(9.0, 45.0, geographic), tm, 1.0);
			Assert.Equal(FalseEasting, onMeridian.X, 3);
			Assert.Equal(4982781.215, onMeridian.Y, 2);

			ECLineStringValue line = new ECLineStringValue(null, null, -1);
			line.SpatialReference = geographic;
			line.Points.Add(Point(9.0, 0.0, geographic));
			line.Points.Add(Point(10.0, 0.0, geographic));
			IOgcLineString result = (IOgcLineString)GeometryConverter.GetOgcGeometryInSpatialReference(line, tm, 1.0);
			IOgcPoint origin = (IOgcPoint)result.Points[0], onEquator = (IOgcPoint)result.Points[1];
			Assert.Equal(FalseEasting, origin.X, 3);
			Assert.Equal(0.0, origin.Y, 3);
			Assert.Equal(611278.261, onEquator.X, 2);
			Assert.Equal(0.0, onEquator.Y, 3);
		}

		/// <summary>
		/// A B-spline in the transverse Mercator system whose middle control point is given in longitude and latitude:
		/// bringing the curve into its own system converts that control point in place, in its order.
		/// </summary>
		[Fact]
		public void ConvertsABsplineControlPointIntoTheCurvesSystem()
		{
			SRSGeographicCoordinateReferenceSystem wgs84 = Geographic("WGS84-" + Guid.NewGuid(), 6378137.0, 298.257223563);
			SRSProjectedCoordinateReferenceSystem tm = TransverseMercator("TM9-" + Guid.NewGuid(), wgs84);
			ECBsplineCurveValue curve = new ECBsplineCurveValue(null, null, -1);
			curve.SpatialReference = tm;
			curve.ControlPoints.Add(Point(400000.0, 200000.0, tm));
			curve.ControlPoints.Add(Point(9.0, 0.0, wgs84));
			curve.ControlPoints.Add(Point(600000.0, 200000.0, tm));

			GeometryConverter.GetOgcGeometryInSpatialReference(curve, tm, 1.0);

			IOgcPoint[] points = new IOgcPoint[3];
			curve.ControlPoints.CopyTo(points, 0);
			Assert.Equal(400000.0, points[0].X, 3);
			Assert.Same(tm, points[1].SpatialReference);
			Assert.Equal(FalseEasting, points[1].X, 3);
			Assert.Equal(FalseNorthing, points[1].Y, 3);
			Assert.Equal(600000.0, points[2].X, 3);
		}

		/// <summary>A dictionary that knows one projected system by its key (it plays a dictionary of systems).</summary>
		private class OneSystemDictionary : SRSCachedDictionary
		{
			private readonly string m_key;
			private readonly IOgcProjectedCoordinateReferenceSystem m_system;

			public OneSystemDictionary(string key, IOgcProjectedCoordinateReferenceSystem system)
			{
				m_key = key;
				m_system = system;
			}

			public override IOgcProjectedCoordinateReferenceSystem GetProjectedCoordinateReferenceSystem(string pi_Key)
			{
				return pi_Key == m_key ? m_system : null;
			}
		}
	}
}
