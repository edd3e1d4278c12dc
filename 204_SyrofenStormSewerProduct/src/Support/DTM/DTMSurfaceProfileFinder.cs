/*
 * Builds a ground cross section across a gutter at one point of a downstream path and reports a
 * direction for it. GetCrossSectionAndRoadDirectionForPoint lays a search line through the chosen
 * point, perpendicular to the path segment. FindOneGutterGutterBoundaryPoint walks the surface
 * each way until the ground rises and then falls, leaves the model, climbs past the gutter depth
 * or passes the bank distance. The terrain profile between the two ends is then sampled, trimmed
 * to the stretch between its first fall and last rise, and re-stationed so that its lowest point
 * is at zero.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

namespace Syrofen.StormSewerProduct.Support.DTM
{
    public class DTMSurfaceProfileFinder
    {
        /// <summary>
        /// Terrain model queried for elevations and profiles, and the source of the lazily cached
        /// point arrays below.
        /// </summary>
        DTMSettingElement m_dtm = null;

        /// <summary>
        /// Filled on the first read of BoundaryPoints.
        /// </summary>
        GeometryPoint[] m_boundaryPoints;
        /// <summary>
        /// Coordinate difference below which a path segment counts as vertical or horizontal.
        /// </summary>
        const double SmallDistance = 0.001;
        /// <summary>
        /// Distance walked along the search line by each of the early steps; later steps are one
        /// unit long.
        /// </summary>
        const double SmallSearchStep = .2;
        const double LargeSearchStep = 1;
        /// <summary>
        /// Bisection stops once the inside and outside points are closer than this.
        /// </summary>
        const double CloseDistance = .05;
        /// <summary>
        /// Elevation band around the current low inside which level ground moves the lowest
        /// station.
        /// </summary>
        const double SmallElevation = 0.01;
        /// <summary>
        /// Elevation change per unit of distance below which ground counts as level, both when
        /// walking out to the banks and when finding the lowest point.
        /// </summary>
        const double SmallSlope = 0.005;

        /// <summary>
        /// Filled on the first read of RangePoints.
        /// </summary>
        GeometryPoint[] m_rangePoints;

        /// <summary>
        /// A walk that gets farther than this from its start before the ground begins to rise is
        /// abandoned as a failure.
        /// </summary>
        const double DistanceToStopSearchDown = 4;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dtm"></param>
        public DTMSurfaceProfileFinder(DTMSettingElement dtm)
        {
            m_dtm = dtm;
        }

        /// <summary>
        /// Returns null and an angle of 0 when either side of the section has no bank; otherwise it
        /// returns the trimmed profile, with stations measured from its lowest point.
        /// </summary>
        public IList<GeometryPoint> GetCrossSectionAndRoadDirectionForPoint(GeometryPoint startPoint, GeometryPoint stopPoint,
            bool forStartPoint, double gutterDepth, double bankSearchDistance, out double angleToRoad)
        {
            GeometryPoint insideGeometryPoint;
            if (forStartPoint)
                insideGeometryPoint = startPoint;
            else
                insideGeometryPoint = stopPoint;
            GeometryPoint boundaryPoint1, boundaryPoint2;
            double gutterSlope;
            bool s;
            // For a segment with equal X the search line runs in X with slope 0; for equal Y it
            // runs in Y; otherwise its slope is the negative reciprocal of the segment's slope. In
            // every case the line crosses the path at a right angle.
            if (Math.Abs(startPoint.X - stopPoint.X) < SmallDistance)
            {
                gutterSlope = 0;
                s = FindGutterBoundaryPoints(insideGeometryPoint, false, gutterSlope, gutterDepth, bankSearchDistance, out boundaryPoint1, out boundaryPoint2);
            }
            else if (Math.Abs(startPoint.Y - stopPoint.Y) < SmallDistance)
            {
                gutterSlope = 0;
                s = FindGutterBoundaryPoints(insideGeometryPoint, true, gutterSlope, gutterDepth, bankSearchDistance, out boundaryPoint1, out boundaryPoint2);
            }
            else
            {
                double slope = (stopPoint.Y - startPoint.Y) / (stopPoint.X - startPoint.X);
                gutterSlope = -1 / slope;
                s = FindGutterBoundaryPoints(insideGeometryPoint, false, gutterSlope, gutterDepth, bankSearchDistance, out boundaryPoint1, out boundaryPoint2);
            }
            if (!s)
            {
                angleToRoad = 0;
                return null;
            }
            double roadAngle = MathLibrary.CalculateAngleOfLine(startPoint, stopPoint);
            double boundaryAngle = MathLibrary.CalculateAngleOfLine(boundaryPoint1, boundaryPoint2);
            // The arithmetic treats the results of MathLibrary.CalculateAngleOfLine as degrees
            // from 0 to 360; angle is the road direction turned by 90.
            double angle = roadAngle + 90;
            if (angle > 360)
            {
                angle -= 360;
            }

            // This if statement is used to create a left-to-right section from east-to-west plan-view roads,
            // and a right-to-left section from west-to-east plan-view roads.  This is based on an angle comparison.
            // Thisis necessary for graphical display of the gutter surface lines.
            if (Math.Abs(boundaryAngle - angle) < 10 || Math.Abs(boundaryAngle - angle + 360) < 10 || Math.Abs(boundaryAngle - angle - 360) < 10)
            {
                GeometryPoint t = boundaryPoint1;
                boundaryPoint1 = boundaryPoint2;
                boundaryPoint2 = t;
            }
            GeometryPoint3D[] boundaryPoints = new GeometryPoint3D[2] { new GeometryPoint3D(boundaryPoint1.X, boundaryPoint1.Y, 0),
                new GeometryPoint3D(boundaryPoint2.X, boundaryPoint2.Y, 0)};

            // Profile between the two ends, as points whose X is used below as distance along the
            // section and whose Y is used as elevation.
            IList<Point> points = m_dtm.GetLinkDistanceFromStartAndGroundElevationPointList(boundaryPoints);

            double d1 = GetDistanceBetweenTwoPoints(boundaryPoint1, insideGeometryPoint);
            double d2 = GetDistanceBetweenTwoPoints(insideGeometryPoint, boundaryPoint2);
            bool boundaryPointInModel;
            double e1 = m_dtm.GetSurfaceElevation(boundaryPoint1.X, boundaryPoint1.Y, out boundaryPointInModel);
            double e2 = m_dtm.GetSurfaceElevation(boundaryPoint2.X, boundaryPoint2.Y, out boundaryPointInModel);
            double e0 = m_dtm.GetSurfaceElevation(insideGeometryPoint.X, insideGeometryPoint.Y, out boundaryPointInModel);
            // calculate the slope between the inside point and each boundary point.
            double slope1 = (e1 - e0) / d1;
            double slope2 = (e2 - e0) / d2;
            // between the smallest slope and the grade point, get the one with larger slope, get the 
            // one which is perpendicular that one
            if (slope1 > slope2 && d2 > d1)
            {
                // Traced case by case, this branch and every other one sets the angle toward the
                // boundary point farther from the inside point, with boundary point 1 on a tie, so
                // the slope comparison does not change the result.
                angleToRoad = MathLibrary.CalculateAngleOfLine(insideGeometryPoint, boundaryPoint2);
            }
            else if (slope2 > slope1 && d1 > d2)
            {
                angleToRoad = MathLibrary.CalculateAngleOfLine(insideGeometryPoint, boundaryPoint1);
            }
            else if (d2 > d1)
            {
                angleToRoad = MathLibrary.CalculateAngleOfLine(insideGeometryPoint, boundaryPoint2);
            }
            else
            {
                angleToRoad = MathLibrary.CalculateAngleOfLine(insideGeometryPoint, boundaryPoint1);
            }
            return ConvertPointToGeometryPointAndRemovePointNotInGutter(points);
        }

        /// <summary>
        /// find out the boundary points of gutter
        /// </summary>
        /// <param name="p">the point in gutter</param>
        /// <param name="isVerticalLine">check if the gutter section is a vertical section</param>
        /// <param name="slope">the slope of gutter section</param>
        /// <returns>whether both boundary points were found</returns>
        bool FindGutterBoundaryPoints(GeometryPoint p, bool isVerticalLine, double slope, 
            double gutterDepth, double bankSearchDistance, out GeometryPoint p1, out GeometryPoint p2)
        {
            // The smaller-X side (negative Y on a vertical line) is searched first. If it fails,
            // the other side is not searched and p2 is (0,0); if the second side fails, p1 still
            // holds the first bank.
            bool pointToRight;
            p1 = FindOneGutterGutterBoundaryPoint(p, isVerticalLine, slope, gutterDepth, bankSearchDistance, true, out pointToRight);
            if (!pointToRight)
            {
                p2 = new GeometryPoint(0, 0);
                return false;
            }
            p2 = FindOneGutterGutterBoundaryPoint(p, isVerticalLine, slope, gutterDepth, bankSearchDistance, false, out pointToRight);
            if (!pointToRight)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Steps from p along the search line and returns the first sample that is off the model,
        /// more than gutterDepth above p, farther than bankSearchDistance from p, or lower than its
        /// predecessor once the ground has begun rising. With slope 1, each small step moves 0.2/√2
        /// ≈ 0.141 in X and the same in Y, which is 0.2 along the line.
        /// </summary>
        GeometryPoint FindOneGutterGutterBoundaryPoint(GeometryPoint p, bool isVerticalLine, double slope, 
            double gutterDepth, double bankSearchDistance, bool toSmallerXDirection, out bool foundPoint)
        {
            foundPoint = true;
            bool pointInModel;
            double startPointElevation = m_dtm.GetSurfaceElevation(p.X, p.Y, out pointInModel);
            double step = SmallSearchStep / Math.Sqrt(1 + slope * slope);
            double stepMultiplier = 1 / Math.Sqrt(1 + slope * slope);
            if (isVerticalLine)
            {
                step = SmallSearchStep;
                stepMultiplier = 1;
            }
            if (toSmallerXDirection)
            {
                step = -step;
                stepMultiplier = -stepMultiplier;
            }
            // i is the signed step in X (or in Y on a vertical line); each sample is offset from
            // the last accepted sample, not from p.
            double i = step;
            bool pointFound = false;
            int count = 0;
            double previousPointX = p.X;
            double previousPointY = p.Y;
            double previousPointElevation = startPointElevation;
            GeometryPoint foundPoint2 = new GeometryPoint(0, 0);
            bool gutterCrossSectionFoundStart = false;
            while (!pointFound)
            {
                double tempX = previousPointX + i;
                double tempY = previousPointY + i * slope;
                if (isVerticalLine)
                {
                    tempX = previousPointX;
                    tempY = previousPointY + i;
                }
                double elevation = m_dtm.GetSurfaceElevation(tempX, tempY, out pointInModel);
                double distance = GetDistanceBetweenTwoPoints(p, new GeometryPoint(tempX, tempY));
                // find out where the gutter cross section is out of the boundary
                if (!pointInModel || elevation - startPointElevation > gutterDepth || distance > bankSearchDistance)
                {
                    pointFound = true;
                    foundPoint2 = new GeometryPoint(tempX, tempY);
                }
                else
                {
                    // find out whether we're going uphill (towarss the bank)
                    // SmallerSlope is actually comparing elevation difference, not slope

                    if (elevation > previousPointElevation + SmallSlope * Math.Abs(i))
                        gutterCrossSectionFoundStart = true;
                    // Once we're uphill, if we stop going uphill (and by a sufficient amount), we've found the boundary point.
                    if (gutterCrossSectionFoundStart && elevation < previousPointElevation - SmallSlope * Math.Abs(i))
                    {
                        // A fall after the rise ends the walk at this lower sample; the previous
                        // sample is not advanced.
                        pointFound = true;
                        foundPoint2 = new GeometryPoint(tempX, tempY);

                    }
                    else
                    {
                        // Traced: samples 1 to 11 use the small step, so the walk reaches 2.2
                        // along the line before i switches to one unit at the twelfth sample.
                        count++;
                        // after ten small steps, continue with unit steps
                        if (count > 10)
                        {
                            i = stepMultiplier;
                        }
                        previousPointX = tempX;
                        previousPointY = tempY;
                        previousPointElevation = elevation;
                    }
                }
                // if the distance is large enough, and still not find the starting up hill point,
                // the search stop
                if (!gutterCrossSectionFoundStart)
                    if (GetDistanceBetweenTwoPoints(p, new GeometryPoint(tempX, tempY)) > DistanceToStopSearchDown)
                    {
                        // This check also runs right after a boundary was set, so a stop more than
                        // 4 units out with no rise yet still reports failure. A stop within 4
                        // units, for example off the model, is accepted without any rise.
                        foundPoint = false;
                        return new GeometryPoint(0, 0);
                    }
            }
            foundPoint = true;
            return foundPoint2;
        }
        
        // look up the gutter boundary point
        GeometryPoint FindMoreAccuratePointInGutterBoundary(GeometryPoint pInGutter, double inElevation, GeometryPoint pNotInGutter)
        {
            // Bisects between a point inside the gutter and one outside. A midpoint that is off
            // the model or lower than the current inside elevation becomes the outside end;
            // otherwise the inside end and its elevation move to it. Points 2.0 apart need six
            // halvings to get under 0.05, at least one halving always runs, and the inside end is
            // returned.
            bool needMoreAccuratePoint = false;
            GeometryPoint pointInGutter = pInGutter;
            GeometryPoint pointNotInGutter = pNotInGutter;
            double pointInGutterElevation = inElevation;
            while (!needMoreAccuratePoint)
            {
                GeometryPoint middlePoint = GetMiddlePoint(pointInGutter, pointNotInGutter);
                bool pointInModel;
                double newElevation = m_dtm.GetSurfaceElevation(middlePoint.X, middlePoint.Y, out pointInModel);
                if (!pointInModel || newElevation < pointInGutterElevation)
                    pointNotInGutter = middlePoint;
                else
                {
                    pointInGutter = middlePoint;
                    pointInGutterElevation = newElevation;
                }
                if (GetDistanceBetweenTwoPoints(pointInGutter, pointNotInGutter) < CloseDistance)
                    needMoreAccuratePoint = true;
            }
            return pointInGutter;
        }

        IList<GeometryPoint> ConvertPointToGeometryPointAndRemovePointNotInGutter(IList<Point> points)
        {
            // Keeps the stretch from the last point before the ground first drops by more than
            // 0.001 to the point where it last rises by more than 0.001, then shifts the stations
            // so the lowest point is at 0. Example with elevations 5, 6, 4, 3, 4, 6, 5 at stations
            // 0 to 6: the range is stations 1 to 5, and the result is (-2,6), (-1,4), (0,3),
            // (1,4), (2,6).
            int firstIndex = 0;
            int lastIndex = 0;
            const double SmallDistance = .001;
            for (int i = 0; i < points.Count - 2; i++)
            {
                if (points[i].Y > points[i + 1].Y + SmallDistance)
                {
                    firstIndex = i;
                    break;
                }
            }
            lastIndex = points.Count - 1;
            for (int i = points.Count - 1; i > 1; i--)
            {
                if (points[i].Y > points[i - 1].Y + SmallDistance)
                {
                    lastIndex = i;
                    break;
                }
            }
            // When both searches land on the same index, the whole profile is kept instead of a
            // single point.
            if (firstIndex == lastIndex)
            {
                firstIndex = 0;
                lastIndex = points.Count - 1;
            }

            IList<Point> newPoints = new List<Point>(lastIndex - firstIndex + 1);
            Point previous = new Point();
            for (int i = firstIndex; i < lastIndex + 1; i++)
            {
                Point p = points[i];
                // A point within 0.001 in station of the last kept point is skipped, so the first
                // of a group of equal stations survives.
                if (i > firstIndex && Math.Abs(p.X - previous.X) < SmallDistance)
                {
                    continue;
                }
                previous = p;
                newPoints.Add(p);
            }

            double lowestPointStationIndex = FindLowestPointStation(newPoints);

            IList<GeometryPoint> geometryPoints = new List<GeometryPoint>(newPoints.Count);
            for (int i = 0; i < newPoints.Count; i++)
            {
                geometryPoints.Add(new GeometryPoint(newPoints[i].X - lowestPointStationIndex, newPoints[i].Y));
            }
            return geometryPoints;
        }

        double FindLowestPointStation(IList<Point> points)
        {
            // A point counts as a new low when it drops below its predecessor by more than 0.005
            // times the station gap and is below the current low. A level point within 0.01 of the
            // low moves the station to the middle of the flat. Example: elevations 5, 4, 3, 3, 3,
            // 5 at stations 0 to 5 give 1, 2, 2.5 and then (4 + 2) / 2 = 3, the centre of the flat
            // bottom. The list must not be empty.
            double lowestPointStation = points[0].X;
            double lowestPointElevation = points[0].Y;

            for (int i = 1; i < points.Count; i++)
            {
                double tolerance1 = SmallSlope * (points[i].X - points[i - 1].X);
                if (points[i].Y < points[i-1].Y - tolerance1 && points[i].Y < lowestPointElevation)
                {
                    lowestPointStation = points[i].X;
                    lowestPointElevation = points[i].Y;
                }
                else if (points[i].Y > points[i-1].Y - tolerance1 && points[i].Y < points[i-1].Y + tolerance1 &&
                    points[i].Y > lowestPointElevation - SmallElevation && points[i].Y < lowestPointElevation + SmallElevation)
                {
                    // The point two back is used only when it is also level, so a three-point flat
                    // centres on its middle point.
                    if (i > 2 && points[i].Y > points[i - 2].Y - tolerance1 && points[i].Y < points[i - 2].Y + tolerance1)
                    {

                        lowestPointStation = (points[i].X + points[i - 2].X)/2;
                        lowestPointElevation = points[i].Y;
                    }
                    else
                    {
                        lowestPointStation = (points[i].X + points[i - 1].X)/2;
                        lowestPointElevation = points[i].Y;
                    }
                }
            }
            return lowestPointStation;
        }

        GeometryPoint GetMiddlePoint(GeometryPoint p1, GeometryPoint p2)
        {
            return new GeometryPoint((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
        }

        double GetDistanceBetweenTwoPoints(GeometryPoint p1, GeometryPoint p2)
        {
            return Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
        }

        /// <summary>
        /// load the boundary points
        /// </summary>
        IList<GeometryPoint> BoundaryPoints
        {
            get
            {
                // Fetched from the terrain model on first access and reused for the life of this
                // instance.
                if (m_boundaryPoints == null)
                {
                    m_boundaryPoints = m_dtm.GetBoundaryDisplayPoints();
                }
                return m_boundaryPoints;
            }
        }

        /// <summary>
        /// load the range points
        /// </summary>
        GeometryPoint[] RangePoints
        {
            get
            {
                // Fetched from the terrain model on first access and reused for the life of this
                // instance.
                if (m_rangePoints == null)
                {
                    m_rangePoints = m_dtm.GetDTMRangePoints();
                }
                return m_rangePoints;
            }
        }
   }
}
