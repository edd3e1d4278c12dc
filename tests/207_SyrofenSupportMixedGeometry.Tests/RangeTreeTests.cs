/*
 * Checks the two-dimensional range tree and its searchers. A tree is filled with points or
 * polylines tagged with integer ids, a searcher is set up, and the tree's Traverse walks the tree
 * with that searcher; the searcher's getters then report what was found. Several searchers are
 * reused on the same tree with a new Setup before each Traverse, and each new result is expected
 * to replace the last. A final test strokes a 3-D arc into points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Mixed.Geometry;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Support.Mixed.Geometry.Tests
{
	public class RangeTreeTests
	{
		/// <summary>
		/// Pairs a flat list of coordinates into points. xy.Length / 2 rounds down, so with an odd
		/// count the last value is dropped; for example, five values give two points.
		/// </summary>
		private static GeometryPoint[] Line(params double[] xy)
		{
			GeometryPoint[] points = new GeometryPoint[xy.Length / 2];
			for (int i = 0; i < points.Length; i++)
				points[i] = new GeometryPoint(xy[2 * i], xy[2 * i + 1]);
			return points;
		}

		/// <summary>
		/// Pipes 1 and 2 cross; 3 meets 1 at its end and 4 meets 3 in its middle (they only touch);
		/// 5 lies apart.
		/// </summary>
		private static RangeTree2D Pipes()
		{
			// The second argument of AddPolyline is the id. Pipe 5 has three vertices, so two
			// segments, spanning x 100 to 110 and y 90 to 100.
			RangeTree2D tree = new RangeTree2D();
			tree.AddPolyline(Line(0, 0, 10, 10), 1);
			tree.AddPolyline(Line(0, 10, 10, 0), 2);
			tree.AddPolyline(Line(10, 10, 20, 10), 3);
			tree.AddPolyline(Line(15, 10, 15, 20), 4);
			tree.AddPolyline(Line(100, 100, 110, 100, 110, 90), 5);
			return tree;
		}

		[Fact]
		public void FindsThePolylinesThatCrossEachOther()
		{
			using (RangeTree2D tree = Pipes())
			{
				using (BulkCrossingPolyline2DSearcher searcher = new BulkCrossingPolyline2DSearcher())
				{
					tree.Traverse(searcher, null);
					IDictionary<int, HmIDCollection> crossing = searcher.GetCrossingPolylinesFound();
					// Both ids of the crossing pair appear as keys, and each key maps to the ids
					// it crosses, so pipe 1 lists only pipe 2.
					Assert.Equal(new[] { 1, 2 }, crossing.Keys.OrderBy(id => id).ToArray());
					Assert.Equal(new[] { 2 }, crossing[1].Cast<int>().ToArray());
				}
				using (SimpleCrossingPolyline2DSearcher searcher = new SimpleCrossingPolyline2DSearcher())
				{
					tree.Traverse(searcher, null);
					Assert.True(searcher.HasIntersections());
				}
				// With id 2 given in the dictionary, no intersection is expected, since pipe 2 is
				// the only pipe that crosses pipe 1.
				using (SimpleCrossingPolyline2DSearcher searcher = new SimpleCrossingPolyline2DSearcher(new Dictionary<int, bool> { { 2, true } }))
				{
					tree.Traverse(searcher, null);
					Assert.False(searcher.HasIntersections());
				}
			}
		}

		[Fact]
		public void FindsTheClosestPointAndPolylineWithinTheirDistance()
		{
			using (RangeTree2D points = new RangeTree2D())
			using (ClosestPoint2DToPointSearcher searcher = new ClosestPoint2DToPointSearcher())
			{
				points.AddPoint(new GeometryPoint(0, 0), 7);
				points.AddPoint(new GeometryPoint(3, 4), 8);
				points.AddPoint(new GeometryPoint(3.5, 4), 9);
				// Searching around (3.2, 4) with radius 1: point 8 is 0.2 away and point 9 is 0.3
				// away, so 8 wins. Point 7 is 5 away, outside the radius.
				searcher.Setup(new GeometryPoint(3.2, 4), 1.0);
				points.Traverse(searcher, null);
				Assert.Equal(8, searcher.GetClosestPointFound());
				// From (-2, 0) the nearest point, id 7 at the origin, is 2 away, beyond the radius
				// of 1, so 0 comes back for nothing found.
				searcher.Setup(new GeometryPoint(-2, 0), 1.0);
				points.Traverse(searcher, null);
				Assert.Equal(0, searcher.GetClosestPointFound());
			}

			using (RangeTree2D tree = Pipes())
			using (ClosestPolyline2DToPointSearcher searcher = new ClosestPolyline2DToPointSearcher())
			{
				// The expected largest distance is the diagonal from the origin to (110, 100), the
				// extent of all the pipes: sqrt(12100 + 10000) ≈ 148.66.
				Assert.Equal(Math.Sqrt(110 * 110 + 100 * 100), tree.GetMaxDistance(), 9);
				// (108, 95) lies 2 from pipe 5's upright segment at x = 110 and 5 from its segment
				// at y = 100. A radius as large as the tree lets it be found.
				searcher.Setup(new GeometryPoint(108, 95), tree.GetMaxDistance());
				tree.Traverse(searcher, null);
				Assert.Equal(5, searcher.GetClosestPolylineFound());
				// At (50, 50) every pipe is more than 10 away (the nearest end, (10, 10), is about
				// 56.6 away), so 0 comes back.
				searcher.Setup(new GeometryPoint(50, 50), 10);
				tree.Traverse(searcher, null);
				Assert.Equal(0, searcher.GetClosestPolylineFound());
			}
		}

		[Fact]
		public void FindsClosePolylinesAndThePointsInAPolygon()
		{
			using (RangeTree2D tree = Pipes())
			using (ClosePolylines2DToPolylineSearcher searcher = new ClosePolylines2DToPolylineSearcher())
			{
				// Drawn the other way round with a bend of 0.3: only pipe 1 is this close all along.
				searcher.Setup(Line(10, 10, 5, 5.3, 0, 0), 0.5);
				tree.Traverse(searcher, null);
				List<int> close = new List<int>();
				// The return value is 1 here and 0 below, where two pipes qualify, while the list
				// is filled with the qualifying ids in both cases.
				Assert.Equal(1, searcher.GetClosestPolylineFound(close));
				Assert.Equal(new[] { 1 }, close);

				// Within 15 of a point lie pipes 1 and 2 (not 3, whose far end is 20 away).
				searcher.Setup(Line(5, 5, 5, 5), 15);
				tree.Traverse(searcher, null);
				// The list is emptied first because the expected contents below assume it holds
				// only this search's ids.
				close.Clear();
				Assert.Equal(0, searcher.GetClosestPolylineFound(close));
				Assert.Equal(new[] { 1, 2 }, close.OrderBy(id => id).ToArray());
			}

			using (RangeTree2D points = new RangeTree2D())
			using (PolygonContainsPointSearcher searcher = new PolygonContainsPointSearcher())
			{
				// Point i sits at (i, i) with id i, for ids 0 to 9.
				for (int i = 0; i < 10; i++)
					points.AddPoint(new GeometryPoint(i, i), i);
				// The rectangle spans x 2.5 to 6.5 and y 0 to 10, so it holds (3, 3) through (6,
				// 6); ids 3 to 6 are expected, in id order.
				searcher.Setup(Line(2.5, 0, 6.5, 0, 6.5, 10, 2.5, 10));
				points.Traverse(searcher, null);
				Assert.Equal(new[] { 3, 4, 5, 6 }, searcher.PolygonContainsPointResult());
			}
		}

		[Fact]
		public void StrokesAnArc()
		{
			// Taking the first point as the centre, this is a quarter turn of radius 10 from (10,
			// 0) to (0, 10) at height 5. The stroked middle point at (√50, √50) bears this out.
			GeometryArc3D arc = new GeometryArc3D(new GeometryPoint3D(0, 0, 5), new GeometryPoint3D(10, 0, 5), new GeometryPoint3D(0, 10, 5));
			Assert.Equal(16, arc.ComputeStrokeCount(1.0));
			// A tolerance of 8 gives two segments, so three points: the start, the point at 45
			// degrees and the end, returned exactly.
			IList<GeometryPoint3D> points = arc.Stroke(8.0);
			Assert.Equal(3, points.Count);
			Assert.Equal(Math.Sqrt(50), points[1].X, 9);
			Assert.Equal(Math.Sqrt(50), points[1].Y, 9);
			Assert.Equal(5.0, points[1].Z, 9);
			Assert.Equal(new GeometryPoint3D(0, 10, 5), points[2]);
		}
	}
}
