using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ogc.Geometry;
using Xunit;

namespace Bentley.EngineeringContent.Geometry.Tests
{
	public class GeometryTests
	{
		private static ECCurveValue MakeCurve(params double[] xy)
		{
			ECLineStringValue lineString = new ECLineStringValue();
			for (int i = 0; i < xy.Length; i += 2)
				lineString.Points.Add(new ECPointValue(xy[i], xy[i + 1], 0));
			ECCurveValue curve = new ECCurveValue();
			curve.Segments.Add(lineString);
			return curve;
		}

		/// <summary>
		/// Geometries convert into one another: a curve assigned to a point gives its last point,
		/// and to a multipolygon a new polygon bounded by the curve, whose box is the curve's.
		/// </summary>
		[Fact]
		public void AssignsGeometryOfOneKindToAnother()
		{
			ECCurveValue curve = MakeCurve(1, 2, 5, 2, 5, 7, 1, 2);
			Assert.True(curve.IsClosed);

			ECPointValue point = new ECPointValue();
			ECGeometryValue.Assign(point, curve);
			Assert.Equal(1, point.X);
			Assert.Equal(2, point.Y);

			ECMultiPolygonValue polygons = new ECMultiPolygonValue();
			ECGeometryValue.Assign(polygons, curve);
			Assert.Single(polygons.Polygons);
			IOgcPolygon polygon = (IOgcPolygon)polygons.Polygons[0];
			Assert.Equal(5, polygon.Exterior.BaseCurve.UpperRight.X);
			Assert.Equal(1, polygons.LowerLeft.X);
			Assert.Equal(7, polygons.UpperRight.Y);

			Assert.Throws<NotSupportedException>(() => ECGeometryValue.Assign(new ECArcValue(), new ECMultiPointValue()));
		}

		/// <summary>
		/// An arc's box encloses it whichever of its axes is the longer: axis lengths 2 and 6
		/// about (10, 10) give a box from (7, 7) to (13, 13).
		/// </summary>
		[Fact]
		public void ArcBoxEnclosesTheLongerAxis()
		{
			ECArcValue arc = new ECArcValue();
			arc.Center = new ECPointValue(10, 10, 0);
			arc.PrimaryAxisLength = 2;
			arc.SecondaryAxisLength = 6;

			Assert.Equal(7, arc.LowerLeft.X);
			Assert.Equal(7, arc.LowerLeft.Y);
			Assert.Equal(13, arc.UpperRight.X);
			Assert.Equal(13, arc.UpperRight.Y);
		}

		/// <summary>
		/// A member of an element of a multi-geometry is found by "[index].name".
		/// </summary>
		[Fact]
		public void FindsMemberOfIndexedElement()
		{
			ECMultiPointValue points = new ECMultiPointValue();
			points.Points.Add(new ECPointValue(3, 4, 0));

			Assert.Equal(4.0, points.FindPropertyValue("[0].Y", false, false, false).DoubleValue);
		}

		/// <summary>
		/// A union value read from its owner's array clones into its own segment or polygon: the
		/// original keeps its object, which stays in the owner's array.
		/// </summary>
		[Fact]
		public void ClonesUnionValueWithoutTakingItsGeometry()
		{
			ECCurveValue curve = MakeCurve(1, 2, 5, 2);
			ECCurveSegmentUnionValue segment = (ECCurveSegmentUnionValue)((IECArrayValue)curve["Segments"])[0];
			ECCurveSegmentUnionValue segmentClone = (ECCurveSegmentUnionValue)segment.Clone();
			Assert.NotSame(segment.RealValue, segmentClone.RealValue);
			Assert.Same(segment["LineString"], segment.RealValue.Container);
			Assert.Same(segment.RealValue, curve.Segments[0]);

			ECSurfaceValue surface = new ECSurfaceValue();
			surface.Patches.Add(new ECPolygonValue());
			ECSurfacePatchUnionValue patch = (ECSurfacePatchUnionValue)((IECArrayValue)surface["Patches"])[0];
			ECSurfacePatchUnionValue patchClone = (ECSurfacePatchUnionValue)patch.Clone();
			Assert.NotSame(patch.RealValue, patchClone.RealValue);
			Assert.Same(patch["Polygon"], patch.RealValue.Container);
			Assert.Same(patch.RealValue, surface.Patches[0]);
		}

		/// <summary>
		/// The geometry schema knows its geometry types: a class with a point property and a
		/// multipolygon property has both as geometry, told apart by kind.
		/// </summary>
		[Fact]
		public void TellsGeometryPropertiesApart()
		{
			ECClass manhole = new ECClass("Manhole");
			manhole.Add(new ECProperty("Location", ECPoint.DefaultInstance));
			manhole.Add(new ECProperty("Footprint", ECMultiPolygon.DefaultInstance));
			manhole.Add(new ECProperty("Label", Bentley.ECObjects.ECObjects.StringType));

			Assert.Equal(2, GeometryHelper.GetGeometryProperties(manhole).Count);
			Assert.True(GeometryHelper.IsPointGeometryProperty(manhole["Location"]));
			bool isMulti;
			Assert.True(GeometryHelper.IsPolygonGeometryType(manhole["Footprint"].Type, out isMulti));
			Assert.True(isMulti);

			IECInstance instance = manhole.CreateInstance();
			Assert.IsType<ECPointValue>(instance["Location"]);
			((ECPointValue)instance["Location"]).X = 12.5;
			Assert.Equal(12.5, ((IOgcPoint)instance.GetPropertyValue("Location")).X);
		}
	}
}
