using System;
using System.Collections.Generic;
using Syrofen.Support.Library;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// Finds convex polygon around given group of points.
	/// </summary>
	public class PolygonFinder
   {
	   /// <summary>
	   /// These four fields hold the defaults until the first call to the four-argument
	   /// FindConvexPolygon, which overwrites the first three for this instance and every later
	   /// call on it.
	   /// </summary>
	   private double ExpandSize = 20;
	   private double LineExpandSize = 100;
	   private double InlineTolerance = 60;
	   private double SmallValue = 0.001;

	   /// <summary>
	   /// Set on every call before any polygon is built, so the helper methods read the mode of the
	   /// current call rather than a parameter.
	   /// </summary>
	   private bool m_useExpandRatio;

		/// <summary>
		/// Initializes a new instance of the <see cref="PolygonFinder"/> class.
		/// </summary>
		public PolygonFinder()
		{
		}

		/// <summary>
		/// Finds the convex polygon.
		/// </summary>
		/// <param name="points">The points.</param>
		/// <param name="polygonExpandSize">Size of the polygon expand.</param>
		/// <param name="lineWidthExpand">The line width expand.</param>
		/// <param name="pointsInlineTolerance">The points inline tolerance.</param>
		public IList<GeometryPoint> FindConvexPolygon(IList<GeometryPoint> points, double polygonExpandSize, double lineWidthExpand, 
			double pointsInlineTolerance)
		{
			// Storing the sizes in fields means a later call to the ratio overload on the same
			// instance still sees these values for the fixed parts of a two-point rectangle.
			ExpandSize = polygonExpandSize;
			LineExpandSize = lineWidthExpand;
			InlineTolerance = pointsInlineTolerance;
			return FindConvexPolygon(points, 0, false);
		}

		/// <summary>
		/// Finds the convex polygon.
		/// </summary>
		/// <param name="points">The points.</param>
		/// <param name="expandRatio">The expand ratio.</param>
		public IList<GeometryPoint> FindConvexPolygon(IList<GeometryPoint> points, double expandRatio)
		{
			return FindConvexPolygon(points, expandRatio, true);
		}

		/// <summary>
		/// Returns null for a null or empty list. One point gives a square, two points or a
		/// near-collinear set give a rectangle around the line, and anything else is walked as a
		/// gift-wrapping hull starting from the largest-X point.
		/// </summary>
		private IList<GeometryPoint> FindConvexPolygon(IList<GeometryPoint> points, double expandRatio, bool useExpandRatio)
		{
			if (points == null || points.Count == 0)
			{
				return null;
			}
			m_useExpandRatio = useExpandRatio;
			// A negative ratio is clamped to zero, which in ratio mode then skips the final
			// expansion entirely.
			if (expandRatio < 0)
			{
				expandRatio = 0;
			}
			IList<GeometryPoint> polygonPoints;
			bool isPolygonFound = CheckIfPointsInLineAndFindPolygon(points, expandRatio, out polygonPoints);
			if (isPolygonFound)
			{
				return polygonPoints;
			}

			int startPointIndex;
			// The largest-X point is always on the hull, so the walk can start there with a
			// reference angle of zero.
			GeometryPoint startPoint = FindLargestXPoint(points, out startPointIndex);
			polygonPoints = new List<GeometryPoint>();
			polygonPoints.Add(startPoint);

			GeometryPoint lastPoint = startPoint;
			int lastPointIndex = startPointIndex;
			double lastLineAngle = 0;
			bool isPolygonClosed = false;
			int nextPointIndex;
			do
			{
				//find next point in polygon
				GeometryPoint nextPoint = FindNextPointInPolygon(lastPoint, lastPointIndex, lastLineAngle, points, out nextPointIndex);
				// The walk ends when the next chosen point is the start index again or lies within
				// SmallValue of the start point; such duplicates are skipped from the start point
				// itself, since they get a negative angle.
				if (nextPointIndex != startPointIndex &&
					!(Math.Abs(nextPoint.X - startPoint.X) < SmallValue && Math.Abs(nextPoint.Y - startPoint.Y) < SmallValue))
				{
					polygonPoints.Add(nextPoint);
					lastPointIndex = nextPointIndex;
					// The next step measures angles relative to this edge, turning the walk
					// consistently in one direction around the set.
					lastLineAngle = MathLibrary.CalculateAngleOfLine(lastPoint, nextPoint);
					lastPoint = nextPoint;
				}
				else
				{
					isPolygonClosed = true;
				}
			}
			while (!isPolygonClosed);

			// In fixed-size mode the hull is always expanded by ExpandSize; in ratio mode only
			// when the ratio exceeds SmallValue, so a zero ratio returns the bare hull. This also
			// expands the rectangles from line inputs only through this path, not from the early
			// return.
			if (!m_useExpandRatio || (m_useExpandRatio && expandRatio > SmallValue))
			{
				polygonPoints = ExpandPolygonByRatio(polygonPoints, expandRatio);
			}

			return polygonPoints;
		}

		/// <summary>
		/// Checks if points are in one line. If true returns start and stop point on that line.
		/// </summary>
		/// <param name="points">The points.</param>
		/// <param name="startPoint">The start point.</param>
		/// <param name="stopPoint">The stop point.</param>
		/// <returns>True if points are in line, otherwise false.</returns>
		public bool CheckIfPointsAreInLineAndFindEndPoints(IList<GeometryPoint> points, out GeometryPoint startPoint, out GeometryPoint stopPoint)
		{
			GeometryPoint minXPoint, maxXPoint;
			GeometryPoint minYPoint, maxYPoint;
			FindPointsWithSmallestAndLargestY(points, out minYPoint, out maxYPoint);
			FindPointsWithSmallestAndLargestX(points, out minXPoint, out maxXPoint);
			// The end points are taken along whichever axis has the larger spread, so for points
			// spanning 500 in Y and 10 in X the line runs from the lowest to the highest point.
			if (Math.Abs(minYPoint.Y - maxYPoint.Y) > Math.Abs(minXPoint.X - maxXPoint.X))
			{
				startPoint = minYPoint;
				stopPoint = maxYPoint;
			}
			else
			{
				startPoint = minXPoint;
				stopPoint = maxXPoint;
			}

			// Every point, the end points included, must lie within InlineTolerance of the line
			// through the two ends; a single outlier makes the set a real polygon.
			for (int i = 0; i < points.Count; i++)
			{
				double distToLine = GetDistanceToLine(startPoint, stopPoint, points[i]);
				if (distToLine > InlineTolerance)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Picks the point whose direction from fromPoint is the smallest positive turn from
		/// lastLineAngle, which is the next hull vertex in a gift-wrapping walk.
		/// </summary>
		private GeometryPoint FindNextPointInPolygon(GeometryPoint fromPoint, int fromPointIndex, double lastLineAngle, IList<GeometryPoint> points, out int nextPointIndex)
		{
			double[] angles;
			angles = new double[points.Count];
			
			//find angle between fromPoint and all points
			for (int i = 0; i < points.Count; i++)
			{
				// The array entry at fromPointIndex stays 0 but is excluded by the index check in
				// the second loop.
				if (i != fromPointIndex)
				{
					GeometryPoint point = points[i];
					if (Math.Abs(point.X - fromPoint.X) < SmallValue && Math.Abs(point.Y - fromPoint.Y) < SmallValue)
					{
						//to point is the same as from point
						angles[i] = -1;
					}
					else
					{
						angles[i] = MathLibrary.CalculateAngleOfLine(fromPoint, point);
					}
				}
			}

			//find angle closest to previous line angle
			double smallestAngle = 360;
			nextPointIndex = -1;
			for (int i = 0; i < points.Count; i++)
			{
				if (i != fromPointIndex && angles[i] >= 0)
				{
					// Differences slightly below zero, within SmallValue, are treated as zero turn
					// rather than a nearly full turn, so collinear points along the last edge are
					// still taken next.
					double angleDif = angles[i] - lastLineAngle;
					if (angleDif < 0)
					{
						if (angleDif < -SmallValue)
						{
							angleDif += 360;
						}
						else
						{
							angleDif = -angleDif;
						}
					}
					// Strict less-than keeps the first index on ties, so among points at the same
					// angle the lower index wins.
					if (angleDif < smallestAngle)
					{
						nextPointIndex = i;
						smallestAngle = angleDif;
					}
				}
			}
			// If every other point coincides with fromPoint, nextPointIndex stays -1 and this
			// indexing throws.
			return points[nextPointIndex];
		}

		/// <summary>
		/// Finds the largest X.
		/// </summary>
		/// <param name="points">The points.</param>
		/// <param name="index">The index of the point.</param>
		/// <returns>Point with biggest X coordinate</returns>
		private GeometryPoint FindLargestXPoint(IList<GeometryPoint> points, out int index)
		{
			double maxX = points[0].X;
			index = 0;
			for (int i = 1; i < points.Count; i++)
			{
				if (points[i].X > maxX)
				{
					index = i;
					maxX = points[i].X;
				}
			}
			return points[index];
		}

		/// <summary>
		/// Handles the degenerate inputs that the hull walk cannot: a single point, two points, or
		/// points lying within InlineTolerance of one line.
		/// </summary>
		private bool CheckIfPointsInLineAndFindPolygon(IList<GeometryPoint> points, double expandRatio, out IList<GeometryPoint> polygonPoints)
		{
			polygonPoints = null;
			if (points.Count == 1)
			{
				//create simple square
				polygonPoints = new List<GeometryPoint>();
				GeometryPoint p = points[0];
				// The square is 2 × LineExpandSize on each side, 200 by 200 with the default of
				// 100, and ignores expandRatio.
				polygonPoints.Add(new GeometryPoint(p.X - LineExpandSize, p.Y - LineExpandSize));
				polygonPoints.Add(new GeometryPoint(p.X - LineExpandSize, p.Y + LineExpandSize));
				polygonPoints.Add(new GeometryPoint(p.X + LineExpandSize, p.Y + LineExpandSize));
				polygonPoints.Add(new GeometryPoint(p.X + LineExpandSize, p.Y - LineExpandSize));
				return true;
			}
			if (points.Count == 2)
			{
				//create simple rectangle
				GeometryPoint p1 = points[0];
				GeometryPoint p2 = points[1];
				polygonPoints = CreatePolygonForTwoPoints(p1, p2, expandRatio);
				return true;
			}

			GeometryPoint pStart;
			GeometryPoint pStop;
			bool isInLine = CheckIfPointsAreInLineAndFindEndPoints(points, out pStart, out pStop);
			if (isInLine)
			{
				polygonPoints = CreatePolygonForTwoPoints(pStart, pStop, expandRatio);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Gets the distance to line.
		/// </summary>
		/// <param name="lp1">The lp1.</param>
		/// <param name="lp2">The lp2.</param>
		/// <param name="p0">The p0.</param>
		/// <returns>Distance from point to line</returns>
		public double GetDistanceToLine(GeometryPoint lp1, GeometryPoint lp2, GeometryPoint p0)
		{
			// Perpendicular distance from p0 to the infinite line through lp1 and lp2; if the two
			// line points coincide the divisor is zero and the result is NaN or infinity.
			return Math.Abs((lp2.Y - lp1.Y) * p0.X - (lp2.X - lp1.X) * p0.Y + lp2.X * lp1.Y - lp2.Y * lp1.X) /
				Math.Sqrt((lp2.Y - lp1.Y) * (lp2.Y - lp1.Y) + (lp2.X - lp1.X) * (lp2.X - lp1.X));			
		}

		private void FindPointsWithSmallestAndLargestY(IList<GeometryPoint> points, out GeometryPoint startPoint, out GeometryPoint stopPoint)
		{
			startPoint = points[0];
			stopPoint = points[0];
			for (int i = 1; i < points.Count; i++)
			{
				if (startPoint.Y > points[i].Y)
				{
					startPoint = points[i];
				}
				if (stopPoint.Y < points[i].Y)
				{
					stopPoint = points[i];
				}
			}
		}

		private void FindPointsWithSmallestAndLargestX(IList<GeometryPoint> points, out GeometryPoint startPoint, out GeometryPoint stopPoint)
		{
			startPoint = points[0];
			stopPoint = points[0];
			for (int i = 1; i < points.Count; i++)
			{
				if (startPoint.X > points[i].X)
				{
					startPoint = points[i];
				}
				if (stopPoint.X < points[i].X)
				{
					stopPoint = points[i];
				}
			}
		}

		/// <summary>
		/// Builds a four-corner rectangle around the segment: the ends extend outward along the
		/// line by tempExpandSize and the sides extend across it by tempLineExpandSize.
		/// </summary>
		private IList<GeometryPoint> CreatePolygonForTwoPoints(GeometryPoint p1, GeometryPoint p2, double expandRatio)
		{
			IList<GeometryPoint> polygonPoints = new List<GeometryPoint>(4);
			double lineLength = MathLibrary.CalculateLineLength(p1, p2);
			double tempExpandSize = ExpandSize;
			// The end extension is capped at one twentieth of the length and the side extension at
			// half of it, so a 400-long line gets at most 20 along and 200 across.
			if (tempExpandSize > lineLength / 20)
			{
				tempExpandSize = lineLength / 20;
			}
			double tempLineExpandSize = LineExpandSize;
			if (tempLineExpandSize > lineLength/2)
			{
				tempLineExpandSize = lineLength/2;
			}

			if (Math.Abs(p1.X - p2.X) < SmallValue)
			{
				//vertical line
				GeometryPoint start;
				GeometryPoint stop;
				if (p1.Y < p2.Y)
				{
					start = p1;
					stop = p2;
				}
				else
				{
					start = p2;
					stop = p1;
				}

				// In ratio mode the end extension is replaced by length × ratio, which overrides
				// the cap above.
				if (m_useExpandRatio)
				{
					tempExpandSize = MathLibrary.CalculateLineLength(stop, start) * expandRatio;
				}
				polygonPoints.Add(new GeometryPoint(start.X - tempLineExpandSize, start.Y - tempExpandSize));
				polygonPoints.Add(new GeometryPoint(start.X + tempLineExpandSize, start.Y - tempExpandSize));
				polygonPoints.Add(new GeometryPoint(stop.X + tempLineExpandSize, stop.Y + tempExpandSize));
				polygonPoints.Add(new GeometryPoint(stop.X - tempLineExpandSize, stop.Y + tempExpandSize));
			}
			else
			{
				GeometryPoint point1;
				GeometryPoint point2;
				if (p1.X < p2.X)
				{
					point1 = p1;
					point2 = p2;
				}
				else
				{
					point1 = p2;
					point2 = p1;
				}
					
				if (m_useExpandRatio)
				{
					tempExpandSize = MathLibrary.CalculateLineLength(point1, point2) * expandRatio;
				}
				if (Math.Abs(point1.Y - point2.Y) < SmallValue)
				{
					//horizontal line
					polygonPoints.Add(new GeometryPoint(point1.X - tempExpandSize, point1.Y + tempLineExpandSize));
					polygonPoints.Add(new GeometryPoint(point1.X - tempExpandSize, point1.Y - tempLineExpandSize));
					polygonPoints.Add(new GeometryPoint(point2.X + tempExpandSize, point2.Y - tempLineExpandSize));
					polygonPoints.Add(new GeometryPoint(point2.X + tempExpandSize, point2.Y + tempLineExpandSize));
				}
				else
				{
					#region mathematic calculations
					//a(x - x0) + b(y - y0) = 0
					//(y - y0) = a/b(x - x0)
					//slanted line
					double c = tempExpandSize;
					// Only reached when the line is neither vertical nor horizontal, so both the
					// slope a1 and its perpendicular b1 are finite and non-zero.
					double a1 = (point2.Y - point1.Y) / (point2.X - point1.X);
					double b1 = -1/a1;

					//y - y1 = a1 (x - x1)
					//c * c = (x-x1) * (x-x1) + (y-y1) * (y-y1)
					//c * c = (x-x1) * (x-x1) + a1 * a1 * (x-x1) * (x-x1)
					//c * c = (x-x1) * (x-x1) * (a1 * a1 + 1)
					//-->
					//x = x1 +- c / sqrt(a1 * a1 + 1)
					
					double x1 = point1.X - c / Math.Sqrt((a1 * a1 + 1));
					double y1 = point1.Y + a1 * (x1 - point1.X);

					double x4 = point2.X + c / Math.Sqrt((a1 * a1 + 1));
					double y4 = point2.Y + a1 * (x4 - point2.X);
					
					//dx*dx + dy*dy = r*r, dy/dx = b1

					double dx = tempLineExpandSize / Math.Sqrt(1 + 1/(b1*b1));
					double p1p1x = x1 + dx/b1;
					double p1p1y = y1 + dx;
					double p1p2x = x1 - dx/b1;
					double p1p2y = y1 - dx;

					double p2p1x = x4 + dx/b1;
					double p2p1y = y4 + dx;
					double p2p2x = x4 - dx/b1;
					double p2p2y = y4 - dx;

					// Corners are added in order around the rectangle so the polygon does not
					// self-intersect.
					polygonPoints.Add(new GeometryPoint(p1p1x, p1p1y));
					polygonPoints.Add(new GeometryPoint(p1p2x, p1p2y));
					polygonPoints.Add(new GeometryPoint(p2p2x, p2p2y));
					polygonPoints.Add(new GeometryPoint(p2p1x, p2p1y));

					#endregion mathematic calculations
				}
			}
			
			return polygonPoints;
		}

		/// <summary>
		/// Pushes each vertex outward along the ray from the bounding-box centre, so corners move
		/// by expandSize in their own direction rather than edges moving by a fixed offset.
		/// </summary>
		private IList<GeometryPoint> ExpandPolygonByRatio(IList<GeometryPoint> polygonPoints, double expandRatio)
		{
			double size;
			GeometryPoint center = GetPolygonCenterAndSize(polygonPoints, out size);
			double expandSize;
			if (m_useExpandRatio)
			{
				expandSize = size * expandRatio;
			}
			else
			{
				expandSize = ExpandSize;
			}
			for (int i = 0; i < polygonPoints.Count; i++)
			{
				polygonPoints[i] = FindExtendedPoint(center, polygonPoints[i], expandSize);
			}
			return polygonPoints;
		}

		private GeometryPoint FindExtendedPoint(GeometryPoint center, GeometryPoint point, double expandSize)
		{
			double angle = MathLibrary.CalculateAngleOfLine(center, point);
			double angleRad = MathLibrary.DegreesToRadians(angle);
			double newX = point.X + expandSize * Math.Cos(angleRad);
			double newY = point.Y + expandSize * Math.Sin(angleRad);
			return new GeometryPoint(newX, newY);
		}

		private GeometryPoint GetPolygonCenterAndSize(IList<GeometryPoint> polygonPoints, out double size)
		{
			double left = polygonPoints[0].X;
			double right = polygonPoints[0].X;
			double top = polygonPoints[0].Y;
			double bottom = polygonPoints[0].Y;
			for (int i = 1; i < polygonPoints.Count; i++)
			{
				left = Math.Min(left, polygonPoints[i].X);
				right = Math.Max(right, polygonPoints[i].X);
				top = Math.Min(top, polygonPoints[i].Y);
				bottom = Math.Max(bottom, polygonPoints[i].Y);
			}
			// This is the average of the box width and height: a 100 by 40 box gives a size of 70.
			size = ((right + bottom) - (left + top)) / 2;
			return new GeometryPoint((left + right) / 2, (top + bottom) / 2);
		}
   }
}
