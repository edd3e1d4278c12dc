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
			SRSTransverseMercatorMethod method = new SRSTransverseMercatorMethod(true);
			SRSCartographicProjection projection = new SRSCartographicProjection();
			projection.SetProjectionMethod(method);
			projection.AddParameter(SRSCartographicProjectionParameter.CreateParameter(null, method.GetParameterType(ParamTypeID.Longitude_of_natural_origin), 9.0 * Math.PI / 180.0));
			projection.AddParameter(SRSCartographicProjectionParameter.CreateParameter(null, method.GetParameterType(ParamTypeID.Scale_factor_at_natural_origin), 0.9996));
			projection.AddParameter(SRSCartographicProjectionParameter.CreateParameter(null, method.GetParameterType(ParamTypeID.False_easting), FalseEasting));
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
