using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Plane geometry on points, polylines and polygons.
	/// </summary>
	public static class GeometryLibrary
	{
		private const double TOLERANCE = 1e-9;

		public static double GetDistance(double x1, double y1, double x2, double y2)
		{
			double dx = x2 - x1;
			double dy = y2 - y1;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// True when all the points (GeometryPoint items) lie on one straight line; fewer than three
		/// always do.
		/// </summary>
		public static bool IsCollinear(IList points)
		{
			if (points == null || points.Count < 3)
				return true;

			GeometryPoint first = (GeometryPoint)points[0];
			int i = 1;
			while (i < points.Count && (GeometryPoint)points[i] == first)
				i++;
			if (i == points.Count)
				return true;

			GeometryPoint second = (GeometryPoint)points[i];
			double length = GetDistance(first.X, first.Y, second.X, second.Y);
			for (; i < points.Count; i++)
			{
				GeometryPoint point = (GeometryPoint)points[i];
				if (Math.Abs(Cross(first, second, point)) > TOLERANCE * length * Math.Max(1, GetDistance(first.X, first.Y, point.X, point.Y)))
					return false;
			}
			return true;
		}

		/// <summary>
		/// The part of the subject polygon inside the clip polygon (Sutherland-Hodgman clipping,
		/// exact for a convex clip polygon). The result is empty when they do not overlap.
		/// </summary>
		public static GeometryPoint[] GetPolygonIntersection(GeometryPoint[] subject, GeometryPoint[] clip)
		{
			List<GeometryPoint> output = Open(subject);
			List<GeometryPoint> clipRing = Open(clip);
			if (clipRing.Count < 3)
				return new GeometryPoint[0];

			// The inside of each clip edge is on the side that holds the clip polygon's interior.
			double orientation = SignedArea(clipRing) >= 0 ? 1 : -1;

			for (int e = 0; e < clipRing.Count && output.Count > 0; e++)
			{
				GeometryPoint a = clipRing[e];
				GeometryPoint b = clipRing[(e + 1) % clipRing.Count];
				List<GeometryPoint> input = output;
				output = new List<GeometryPoint>();
				for (int i = 0; i < input.Count; i++)
				{
					GeometryPoint current = input[i];
					GeometryPoint previous = input[(i + input.Count - 1) % input.Count];
					bool currentInside = orientation * Cross(a, b, current) >= 0;
					bool previousInside = orientation * Cross(a, b, previous) >= 0;
					if (currentInside)
					{
						if (!previousInside)
							output.Add(LineIntersection(previous, current, a, b));
						output.Add(current);
					}
					else if (previousInside)
					{
						output.Add(LineIntersection(previous, current, a, b));
					}
				}
			}

			if (output.Count > 0)
				output.Add(output[0]);
			return output.ToArray();
		}

		/// <summary>
		/// The length of the first polyline that runs along the second one: over each pair of
		/// collinear segments, the length of their common part.
		/// </summary>
		public static double GetOverlappingLength(GeometryPoint[] polyline, GeometryPoint[] otherPolyline)
		{
			double overlap = 0;
			for (int i = 0; i + 1 < polyline.Length; i++)
			{
				GeometryPoint p1 = polyline[i];
				GeometryPoint p2 = polyline[i + 1];
				double length = GetDistance(p1.X, p1.Y, p2.X, p2.Y);
				if (length <= TOLERANCE)
					continue;

				for (int j = 0; j + 1 < otherPolyline.Length; j++)
				{
					GeometryPoint q1 = otherPolyline[j];
					GeometryPoint q2 = otherPolyline[j + 1];
					// Both ends of the other segment must lie on the line of this one.
					if (Math.Abs(Cross(p1, p2, q1)) / length > TOLERANCE * Math.Max(1, length)
						|| Math.Abs(Cross(p1, p2, q2)) / length > TOLERANCE * Math.Max(1, length))
						continue;

					// Positions along this segment, from 0 at p1 to length at p2.
					double t1 = Dot(p1, p2, q1) / length;
					double t2 = Dot(p1, p2, q2) / length;
					double start = Math.Max(0, Math.Min(t1, t2));
					double end = Math.Min(length, Math.Max(t1, t2));
					if (end > start)
						overlap += end - start;
				}
			}
			return overlap;
		}

		private static double Cross(GeometryPoint a, GeometryPoint b, GeometryPoint p)
		{
			return (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);
		}

		private static double Dot(GeometryPoint a, GeometryPoint b, GeometryPoint p)
		{
			return (b.X - a.X) * (p.X - a.X) + (b.Y - a.Y) * (p.Y - a.Y);
		}

		private static double SignedArea(List<GeometryPoint> ring)
		{
			double area = 0;
			for (int i = 0; i < ring.Count; i++)
			{
				GeometryPoint p = ring[i];
				GeometryPoint q = ring[(i + 1) % ring.Count];
				area += p.X * q.Y - q.X * p.Y;
			}
			return area / 2;
		}

		private static GeometryPoint LineIntersection(GeometryPoint p1, GeometryPoint p2, GeometryPoint a, GeometryPoint b)
		{
			double c1 = Cross(a, b, p1);
			double c2 = Cross(a, b, p2);
			double t = c1 / (c1 - c2);
			return new GeometryPoint(p1.X + t * (p2.X - p1.X), p1.Y + t * (p2.Y - p1.Y));
		}

		/// <summary>
		/// The ring without its closing point.
		/// </summary>
		private static List<GeometryPoint> Open(GeometryPoint[] ring)
		{
			List<GeometryPoint> points = new List<GeometryPoint>(ring ?? new GeometryPoint[0]);
			if (points.Count > 1 && points[0] == points[points.Count - 1])
				points.RemoveAt(points.Count - 1);
			return points;
		}
	}
}
