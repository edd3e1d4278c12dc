using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Static numeric and plane-geometry helpers. Angles are in degrees, counter-clockwise from
	/// the positive x axis; angles of lines are in [0, 360). A polygon is its list of vertices,
	/// closed or not.
	/// </summary>
	public sealed partial class MathLibrary
	{
		private MathLibrary()
		{
		}

		#region Numbers

		public static bool IsOdd(int aint)
		{
			return aint % 2 != 0;
		}

		public static bool IsEven(int aint)
		{
			return aint % 2 == 0;
		}

		public static bool IsPositive(double adouble)
		{
			return adouble > 0;
		}

		public static bool EqualsWithinAbsoluteTolerance(double adouble1, double adouble2, double adoubleTolerance)
		{
			return Math.Abs(adouble1 - adouble2) <= adoubleTolerance;
		}

		/// <summary>
		/// True when the two values differ by at most a millionth of the larger one.
		/// </summary>
		public static bool EqualsWithinRelativeTolerance(double adouble1, double adouble2)
		{
			return Math.Abs(adouble1 - adouble2) <= Math.Max(Math.Abs(adouble1), Math.Abs(adouble2)) * 1e-6;
		}

		/// <summary>
		/// True when the two values agree to the given number of decimal places.
		/// </summary>
		public static bool EqualsWithinPrecision(double adouble1, double adouble2, int aintDecimalPlaces)
		{
			return Math.Abs(adouble1 - adouble2) <= 0.5 * Math.Pow(10.0, -aintDecimalPlaces);
		}

		/// <summary>
		/// True when the two values differ by at most the given percentage of the larger one.
		/// </summary>
		public static bool EqualsWithinPercent(double adouble1, double adouble2, double adoublePercent)
		{
			return Math.Abs(adouble1 - adouble2) <= Math.Max(Math.Abs(adouble1), Math.Abs(adouble2)) * adoublePercent / 100.0;
		}

		/// <summary>
		/// The whole percentage that aintDone is of aintTotal; 0 when the total is not positive.
		/// </summary>
		public static int ComputePercentage(int aintDone, int aintTotal)
		{
			if (aintTotal <= 0)
			{
				return 0;
			}
			return (int)(100.0 * aintDone / aintTotal);
		}

		/// <summary>
		/// The number of rows from start to end, both included, in steps of the increment; the
		/// number of steps is first rounded to the given number of decimal places, so that a
		/// floating-point shortfall does not lose the last row.
		/// </summary>
		public static int GetRowCount(double adoubleStart, double adoubleIncrement, double adoubleEnd, int aintDecimalPlaces)
		{
			return (int)Math.Floor(Math.Round((adoubleEnd - adoubleStart) / adoubleIncrement, aintDecimalPlaces)) + 1;
		}

		public static int GetRowCount(double adoubleStart, double adoubleIncrement, double adoubleEnd)
		{
			return GetRowCount(adoubleStart, adoubleIncrement, adoubleEnd, 0);
		}

		public static double Max(params double[] adoubles)
		{
			return Max((IEnumerable<double>)adoubles);
		}

		public static double Max(IEnumerable<double> adoubles)
		{
			double max = double.MinValue;
			foreach (double value in adoubles)
			{
				if (value > max)
				{
					max = value;
				}
			}
			return max;
		}

		public static double Min(params double[] adoubles)
		{
			return Min((IEnumerable<double>)adoubles);
		}

		public static double Min(IEnumerable<double> adoubles)
		{
			double min = double.MaxValue;
			foreach (double value in adoubles)
			{
				if (value < min)
				{
					min = value;
				}
			}
			return min;
		}

		public static double Mean(IList<double> adoubles)
		{
			double sum = 0;
			foreach (double value in adoubles)
			{
				sum += value;
			}
			return sum / adoubles.Count;
		}

		public static double Median(IList<double> adoubles)
		{
			List<double> sorted = new List<double>(adoubles);
			sorted.Sort();
			int middle = sorted.Count / 2;
			return IsOdd(sorted.Count) ? sorted[middle] : (sorted[middle - 1] + sorted[middle]) / 2.0;
		}

		/// <summary>
		/// The area under y(x) by the trapezoidal rule.
		/// </summary>
		public static double ComputeAreaUnderCurve(IList<double> adoublesX, IList<double> adoublesY)
		{
			double area = 0;
			for (int i = 1; i < adoublesX.Count; i++)
			{
				area += (adoublesX[i] - adoublesX[i - 1]) * (adoublesY[i] + adoublesY[i - 1]) / 2.0;
			}
			return area;
		}

		public static double DegreesToRadians(double adoubleDegrees)
		{
			return adoubleDegrees * Math.PI / 180.0;
		}

		public static double RadiansToDegrees(double adoubleRadians)
		{
			return adoubleRadians * 180.0 / Math.PI;
		}

		#endregion

		#region Lines

		public static double CalculateLineLength(GeometryPoint apointStart, GeometryPoint apointStop)
		{
			return Math.Sqrt(CalculateLineLengthSquared(apointStart, apointStop));
		}

		public static double CalculateLineLengthSquared(GeometryPoint apointStart, GeometryPoint apointStop)
		{
			double dx = apointStop.X - apointStart.X;
			double dy = apointStop.Y - apointStart.Y;
			return dx * dx + dy * dy;
		}

		/// <summary>
		/// The direction from the start to the stop point.
		/// </summary>
		public static double CalculateAngleOfLine(GeometryPoint apointStart, GeometryPoint apointStop)
		{
			double angle = RadiansToDegrees(Math.Atan2(apointStop.Y - apointStart.Y, apointStop.X - apointStart.X));
			if (angle < 0)
			{
				angle += 360.0;
			}
			return angle;
		}

		/// <summary>
		/// The point the given distance from the start towards the stop point.
		/// </summary>
		public static GeometryPoint GetPointAtDistanceIntoLine(GeometryPoint apointStart, GeometryPoint apointStop, double adoubleDistance)
		{
			double length = CalculateLineLength(apointStart, apointStop);
			if (length == 0)
			{
				return apointStart;
			}
			double ratio = adoubleDistance / length;
			return new GeometryPoint(apointStart.X + (apointStop.X - apointStart.X) * ratio, apointStart.Y + (apointStop.Y - apointStart.Y) * ratio);
		}

		/// <summary>
		/// Rotates the point by the angle about the center.
		/// </summary>
		public static GeometryPoint RotatePoint(GeometryPoint apoint, double adoubleAngle, GeometryPoint apointCenter)
		{
			double radians = DegreesToRadians(adoubleAngle);
			double cos = Math.Cos(radians);
			double sin = Math.Sin(radians);
			double dx = apoint.X - apointCenter.X;
			double dy = apoint.Y - apointCenter.Y;
			return new GeometryPoint(apointCenter.X + dx * cos - dy * sin, apointCenter.Y + dx * sin + dy * cos);
		}

		#endregion

		#region Polylines

		public static double CalculatePolylineLength(IList<GeometryPoint> apoints)
		{
			double length = 0;
			for (int i = 1; i < apoints.Count; i++)
			{
				length += CalculateLineLength(apoints[i - 1], apoints[i]);
			}
			return length;
		}

		/// <summary>
		/// The point the given distance along the polyline; aintSegment is the index of the
		/// segment (of its start vertex) that holds it. A distance beyond the end gives the last
		/// vertex.
		/// </summary>
		public static GeometryPoint GetPointAtDistanceIntoPolyline(IList<GeometryPoint> apoints, double adoubleDistance, out int aintSegment)
		{
			double remaining = adoubleDistance;
			for (int i = 1; i < apoints.Count; i++)
			{
				double length = CalculateLineLength(apoints[i - 1], apoints[i]);
				if (remaining <= length)
				{
					aintSegment = i - 1;
					return GetPointAtDistanceIntoLine(apoints[i - 1], apoints[i], remaining);
				}
				remaining -= length;
			}
			aintSegment = Math.Max(apoints.Count - 2, 0);
			return apoints[apoints.Count - 1];
		}

		public static GeometryPoint CalculatePolylineCenterPoint(IList<GeometryPoint> apoints)
		{
			int segment;
			return CalculatePolylineCenterPoint(apoints, 0, out segment);
		}

		public static GeometryPoint CalculatePolylineCenterPoint(IList<GeometryPoint> apoints, out int aintSegment)
		{
			return CalculatePolylineCenterPoint(apoints, 0, out aintSegment);
		}

		/// <summary>
		/// The point half way along the polyline, moved along it by the offset.
		/// </summary>
		public static GeometryPoint CalculatePolylineCenterPoint(IList<GeometryPoint> apoints, double adoubleOffsetFromCenter, out int aintSegment)
		{
			return GetPointAtDistanceIntoPolyline(apoints, CalculatePolylineLength(apoints) / 2.0 + adoubleOffsetFromCenter, out aintSegment);
		}

		public static void CalculatePolylineClosestSegment(IList<GeometryPoint> apoints, GeometryPoint apoint, out int aintSegment)
		{
			double distance;
			GeometryPoint closest;
			CalculatePolylineClosestSegment(apoints, apoint, out aintSegment, out distance, out closest);
		}

		public static void CalculatePolylineClosestSegment(IList<GeometryPoint> apoints, GeometryPoint apoint, out int aintSegment, out double adoubleDistance)
		{
			GeometryPoint closest;
			CalculatePolylineClosestSegment(apoints, apoint, out aintSegment, out adoubleDistance, out closest);
		}

		/// <summary>
		/// The segment of the polyline (the index of its start vertex) nearest to the point, the
		/// distance to it and the nearest point on it.
		/// </summary>
		public static void CalculatePolylineClosestSegment(IList<GeometryPoint> apoints, GeometryPoint apoint, out int aintSegment,
			out double adoubleDistance, out GeometryPoint apointClosest)
		{
			aintSegment = 0;
			adoubleDistance = double.MaxValue;
			apointClosest = apoints.Count > 0 ? apoints[0] : apoint;
			for (int i = 1; i < apoints.Count; i++)
			{
				GeometryPoint closest = ClosestPointOnSegment(apoints[i - 1], apoints[i], apoint);
				double distance = CalculateLineLength(apoint, closest);
				if (distance < adoubleDistance)
				{
					adoubleDistance = distance;
					aintSegment = i - 1;
					apointClosest = closest;
				}
			}
		}

		/// <summary>
		/// True when the point lies within the tolerance of a segment of the polyline;
		/// aintSegment is then that segment's index, else -1.
		/// </summary>
		public static bool IsPointOnPolyline(GeometryPoint apoint, IList<GeometryPoint> apoints, double adoubleTolerance, out int aintSegment)
		{
			for (int i = 1; i < apoints.Count; i++)
			{
				if (CalculateLineLength(apoint, ClosestPointOnSegment(apoints[i - 1], apoints[i], apoint)) <= adoubleTolerance)
				{
					aintSegment = i - 1;
					return true;
				}
			}
			aintSegment = -1;
			return false;
		}

		/// <summary>
		/// As above, with a tolerance given separately in x and y.
		/// </summary>
		public static bool IsPointOnPolyline(GeometryPoint apoint, IList<GeometryPoint> apoints, GeometryPoint apointTolerance, out int aintSegment)
		{
			for (int i = 1; i < apoints.Count; i++)
			{
				GeometryPoint closest = ClosestPointOnSegment(apoints[i - 1], apoints[i], apoint);
				if (Math.Abs(closest.X - apoint.X) <= apointTolerance.X && Math.Abs(closest.Y - apoint.Y) <= apointTolerance.Y)
				{
					aintSegment = i - 1;
					return true;
				}
			}
			aintSegment = -1;
			return false;
		}

		/// <summary>
		/// True when the line from start to stop crosses a segment of the polyline; aintSegment
		/// and the coordinates are then those of the first crossing.
		/// </summary>
		public static bool CheckIfLineIntersectWithPolyline(GeometryPoint apointStart, GeometryPoint apointStop, IList<GeometryPoint> apoints,
			out int aintSegment, out double adoubleX, out double adoubleY)
		{
			for (int i = 1; i < apoints.Count; i++)
			{
				if (SegmentIntersection(apointStart, apointStop, apoints[i - 1], apoints[i], out adoubleX, out adoubleY))
				{
					aintSegment = i - 1;
					return true;
				}
			}
			aintSegment = -1;
			adoubleX = double.NaN;
			adoubleY = double.NaN;
			return false;
		}

		#endregion

		#region Polygons

		/// <summary>
		/// The area enclosed by the polygon (shoelace formula), always positive.
		/// </summary>
		public static double CalculatePolygonArea(IList<GeometryPoint> apoints)
		{
			return Math.Abs(SignedArea(apoints));
		}

		/// <summary>
		/// The area and the centroid of the polygon; false when it encloses no area.
		/// </summary>
		public static bool CalculatePolygonAreaAndCentroid(IList<GeometryPoint> apoints, out double adoubleArea, out GeometryPoint apointCentroid)
		{
			double signedArea = SignedArea(apoints);
			adoubleArea = Math.Abs(signedArea);
			apointCentroid = GeometryPoint.Empty;
			if (signedArea == 0)
			{
				return false;
			}

			double cx = 0;
			double cy = 0;
			int count = apoints.Count;
			for (int i = 0; i < count; i++)
			{
				GeometryPoint p1 = apoints[i];
				GeometryPoint p2 = apoints[(i + 1) % count];
				double cross = p1.X * p2.Y - p2.X * p1.Y;
				cx += (p1.X + p2.X) * cross;
				cy += (p1.Y + p2.Y) * cross;
			}
			apointCentroid = new GeometryPoint(cx / (6.0 * signedArea), cy / (6.0 * signedArea));
			return true;
		}

		/// <summary>
		/// The centroid of the polygon, or the mean of its vertices when it encloses no area.
		/// </summary>
		public static GeometryPoint CalculatePolygonCenterPoint(IList<GeometryPoint> apoints)
		{
			double area;
			GeometryPoint centroid;
			if (CalculatePolygonAreaAndCentroid(apoints, out area, out centroid))
			{
				return centroid;
			}

			double x = 0;
			double y = 0;
			foreach (GeometryPoint point in apoints)
			{
				x += point.X;
				y += point.Y;
			}
			return new GeometryPoint(x / apoints.Count, y / apoints.Count);
		}

		public static GeometryRectangle GetPolygonBoundingBox(IList<GeometryPoint> apoints)
		{
			double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
			foreach (GeometryPoint point in apoints)
			{
				minX = Math.Min(minX, point.X);
				minY = Math.Min(minY, point.Y);
				maxX = Math.Max(maxX, point.X);
				maxY = Math.Max(maxY, point.Y);
			}
			return new GeometryRectangle(minX, minY, maxX - minX, maxY - minY);
		}

		/// <summary>
		/// True when the point lies inside the polygon (even-odd rule).
		/// </summary>
		public static bool IsPointInPolygon(GeometryPoint apoint, IList<GeometryPoint> apoints)
		{
			bool inside = false;
			int count = apoints.Count;
			for (int i = 0, j = count - 1; i < count; j = i++)
			{
				GeometryPoint pi = apoints[i];
				GeometryPoint pj = apoints[j];
				if ((pi.Y > apoint.Y) != (pj.Y > apoint.Y) &&
					apoint.X < (pj.X - pi.X) * (apoint.Y - pi.Y) / (pj.Y - pi.Y) + pi.X)
				{
					inside = !inside;
				}
			}
			return inside;
		}

		/// <summary>
		/// True when the edges of the polygons cross or one polygon lies inside the other.
		/// </summary>
		public static bool DoPolygonsIntersect(IList<GeometryPoint> apoints1, IList<GeometryPoint> apoints2)
		{
			return DoPolygonEdgesIntersect(apoints1, apoints2)
				|| (apoints2.Count > 0 && IsPointInPolygon(apoints2[0], apoints1))
				|| (apoints1.Count > 0 && IsPointInPolygon(apoints1[0], apoints2));
		}

		/// <summary>
		/// Rotates the polygon's points in place by the angle about the center and returns them.
		/// </summary>
		public static GeometryPoint[] RotatePolygon(GeometryPoint[] apoints, double adoubleAngle, GeometryPoint apointCenter)
		{
			for (int i = 0; i < apoints.Length; i++)
			{
				apoints[i] = RotatePoint(apoints[i], adoubleAngle, apointCenter);
			}
			return apoints;
		}

		/// <summary>
		/// Scales the polygon's points in place about the center and returns them.
		/// </summary>
		public static GeometryPoint[] ScalePolygon(GeometryPoint[] apoints, double adoubleScaleX, double adoubleScaleY, GeometryPoint apointCenter)
		{
			for (int i = 0; i < apoints.Length; i++)
			{
				apoints[i] = new GeometryPoint(apointCenter.X + (apoints[i].X - apointCenter.X) * adoubleScaleX,
					apointCenter.Y + (apoints[i].Y - apointCenter.Y) * adoubleScaleY);
			}
			return apoints;
		}

		/// <summary>
		/// The point scaled about the center.
		/// </summary>
		public static GeometryPoint ScalePoint(GeometryPoint apoint, double adoubleScaleX, double adoubleScaleY, GeometryPoint apointCenter)
		{
			return ScalePolygon(new GeometryPoint[] { apoint }, adoubleScaleX, adoubleScaleY, apointCenter)[0];
		}

		/// <summary>
		/// A regular polygon with the given number of sides about the center, with a vertex at
		/// the second point.
		/// </summary>
		public static GeometryPoint[] BuildPolygon(GeometryPoint apointCenter, GeometryPoint apointVertex, int aintSides)
		{
			GeometryPoint[] points = new GeometryPoint[aintSides];
			for (int i = 0; i < aintSides; i++)
			{
				points[i] = RotatePoint(apointVertex, 360.0 * i / aintSides, apointCenter);
			}
			return points;
		}

		#endregion

		#region Implementation

		private static double SignedArea(IList<GeometryPoint> apoints)
		{
			double area = 0;
			int count = apoints.Count;
			for (int i = 0; i < count; i++)
			{
				GeometryPoint p1 = apoints[i];
				GeometryPoint p2 = apoints[(i + 1) % count];
				area += p1.X * p2.Y - p2.X * p1.Y;
			}
			return area / 2.0;
		}

		private static GeometryPoint ClosestPointOnSegment(GeometryPoint apointStart, GeometryPoint apointStop, GeometryPoint apoint)
		{
			double lengthSquared = CalculateLineLengthSquared(apointStart, apointStop);
			if (lengthSquared == 0)
			{
				return apointStart;
			}
			double t = ((apoint.X - apointStart.X) * (apointStop.X - apointStart.X) + (apoint.Y - apointStart.Y) * (apointStop.Y - apointStart.Y)) / lengthSquared;
			t = Math.Max(0, Math.Min(1, t));
			return new GeometryPoint(apointStart.X + t * (apointStop.X - apointStart.X), apointStart.Y + t * (apointStop.Y - apointStart.Y));
		}

		private static bool SegmentIntersection(GeometryPoint a1, GeometryPoint a2, GeometryPoint b1, GeometryPoint b2, out double adoubleX, out double adoubleY)
		{
			adoubleX = double.NaN;
			adoubleY = double.NaN;
			double d = (a2.X - a1.X) * (b2.Y - b1.Y) - (a2.Y - a1.Y) * (b2.X - b1.X);
			if (d == 0)
			{
				return false;
			}
			double t = ((b1.X - a1.X) * (b2.Y - b1.Y) - (b1.Y - a1.Y) * (b2.X - b1.X)) / d;
			double u = ((b1.X - a1.X) * (a2.Y - a1.Y) - (b1.Y - a1.Y) * (a2.X - a1.X)) / d;
			if (t < 0 || t > 1 || u < 0 || u > 1)
			{
				return false;
			}
			adoubleX = a1.X + t * (a2.X - a1.X);
			adoubleY = a1.Y + t * (a2.Y - a1.Y);
			return true;
		}

		#endregion

		/// <summary>
		/// The whole numbers that divide every value, ascending: the divisors of the greatest common
		/// divisor of the values rounded to whole numbers. Zeros are passed over; with no other value
		/// there are none.
		/// </summary>
		public static double[] GetFactors(double[] adoubleValues)
		{
			long gcd = 0;
			foreach (double value in adoubleValues)
			{
				long whole = (long)Math.Round(Math.Abs(value));
				while (whole != 0)
				{
					long rest = gcd % whole;
					gcd = whole;
					whole = rest;
				}
			}

			List<double> small = new List<double>();
			List<double> large = new List<double>();
			for (long i = 1; i * i <= gcd; i++)
			{
				if (gcd % i == 0)
				{
					small.Add(i);
					if (i != gcd / i)
					{
						large.Insert(0, gcd / i);
					}
				}
			}
			small.AddRange(large);
			return small.ToArray();
		}
	}
}
