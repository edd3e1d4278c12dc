/*
 * Turns a terrain-model downstream trace that starts at one inlet into a series of gutter cross
 * sections ending at a second inlet. GetGutterData first asks GetPathToDownstreamPoint for a
 * polyline. That method cuts the trace where it meets the downstream inlet, trims the tail and
 * ends it at the inlet's projection, cuts the head at the first sharp bend, and moves the first
 * point onto the upstream inlet's projection. Stations are then accumulated along the polyline,
 * and a DTMSurfaceProfileFinder is asked for a section at the first point, the last point and
 * points spaced more than the requested gap apart. A missing path or any failed section returns
 * null, with a result code in the out parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

namespace Syrofen.StormSewerProduct.Support.DTM
{
    //This class models what a gutter section (gutter cross section) looks like after taking a TIN surface.
    //The class finds a gutter based on two inlets.  Each of the gutter sections is determined based on these
    //two inlets, along the downstream path traced on the surface.
    public class DTMCrossSectionFinder
    {
        /// <summary>
        /// Terrain model used for every trace and elevation query here; it is also handed to each
        /// DTMSurfaceProfileFinder created in GetGutterData.
        /// </summary>
        DTMSettingElement m_dtm;
        /// <summary>
        /// Low-point depth passed only by CheckIfGutterExistsBetweenTwoInlets; GetGutterData uses
        /// its caller's value instead.
        /// </summary>
        const double MinimumLowPointDepth = 0.1;
        /// <summary>
        /// Tolerance of 0.01 for treating a trace's two ends as coincident and for merging
        /// near-duplicate vertices.
        /// </summary>
        const double DistanceTolerance = .01;
        /// <summary>
        /// Coordinate difference below which a segment is treated as exactly vertical or horizontal
        /// when projecting a point onto it.
        /// </summary>
        const double SmallValue = 0.001;
        /// <summary>
        /// An end vertex this close to the projected downstream inlet point is dropped, so that two
        /// almost identical points do not end the path.
        /// </summary>
        const double SmallDistance = 0.1;
        /// <summary>
        /// π/10 is 18 degrees; the first vertex that turns more than this marks where the head of
        /// the path is cut.
        /// </summary>
        const double BendAngleToRemovePoints = Math.PI / 10;
        
        public DTMCrossSectionFinder(DTMSettingElement dtm)
        {
            m_dtm = dtm;
        }

        /// <summary>
        /// Returns null with DownstreamInletNotInDownstreamPath when no trace reaches the
        /// downstream point, or with NoGutterBetweenTwoInlets as soon as one cross section cannot
        /// be found. Otherwise it returns NoError and one IrregularGutter per emitted section, in
        /// path order.
        /// </summary>
        public GutterData GetGutterData(GeometryPoint upstreamPoint, GeometryPoint downstreamPoint,
            double minimumLowPointDepth, 
            double inletInPathTolerance, double minimumGutterSectionSpace,
            double gutterDepth, double bankSearchDistance, out GutterCrossSectionResultEnum gutterSectionResult)
        {
            IList<GeometryPoint> pointsInPath;
            bool pathToDownstreamPointFound = GetPathToDownstreamPoint(upstreamPoint, downstreamPoint, minimumLowPointDepth, inletInPathTolerance, out pointsInPath);
            if (pathToDownstreamPointFound && pointsInPath != null)
            {
                var stationOfPoints = CalculateStationOfAllPoints(pointsInPath);
                DTMSurfaceProfileFinder dtmSurfaceReader = new DTMSurfaceProfileFinder(m_dtm);
                IList<GutterData.IrregularGutter> gutterSections = new List<GutterData.IrregularGutter>();
                // previousSectionPoint takes the segment start of each iteration, so the running
                // distance is the path length walked since the last emitted section.
                GeometryPoint firstGutterPoint, secondGutterPoint, previousSectionPoint = new GeometryPoint();
                double distanceFromPreviousSectionPoint = 0;
                for (int i = 0; i < pointsInPath.Count; i++)
                {
                    GeometryPoint sectionPoint = pointsInPath[i];
                    if (i > 0)
                        distanceFromPreviousSectionPoint += GetDistanceBetweenTwoPoints(previousSectionPoint, sectionPoint);
                    bool isFirstPointUpstreamPoint;
                    // The last point has no following segment, so its section uses the final
                    // segment and is taken at that segment's second end; every other point uses
                    // the segment that starts at it.
                    if (i == pointsInPath.Count - 1)
                    {
                        isFirstPointUpstreamPoint = false;
                        firstGutterPoint = pointsInPath[i - 1];
                        secondGutterPoint = pointsInPath[i];
                    }
                    else
                    {
                        isFirstPointUpstreamPoint = true;
                        firstGutterPoint = pointsInPath[i];
                        secondGutterPoint = pointsInPath[i + 1];
                    }
                    
                    //This will handle the fact that the point right before the gutter inlet is very close to the 
                    //inlet and creates graphical problems for some reason
                    double distaceFromEndPoint = GetDistanceBetweenTwoPoints(sectionPoint, pointsInPath[pointsInPath.Count - 1]);

                    // Example with a gap of 10 on a straight path whose points sit at stations 0,
                    // 4, 8, 12, 16, 20 and 22. Sections are emitted at 0, at 12 (12 walked since
                    // 0, and 10 left to the end, which exceeds 5) and at 22 as the last point. The
                    // distance to the end is a straight line, not a distance along the path.
                    if (i == 0 || i == pointsInPath.Count - 1 || (distanceFromPreviousSectionPoint > minimumGutterSectionSpace && distaceFromEndPoint > minimumGutterSectionSpace / 2))
                    {
                        double lineAngle;
                        IList<GeometryPoint> geometryPoints = dtmSurfaceReader.GetCrossSectionAndRoadDirectionForPoint(firstGutterPoint, secondGutterPoint,
                            isFirstPointUpstreamPoint, gutterDepth, bankSearchDistance, out lineAngle);
                        if (geometryPoints == null)
                        {
                            gutterSectionResult = GutterCrossSectionResultEnum.NoGutterBetweenTwoInlets;
                            return null;
                        }
                        // The gap resets only when a section is actually made, so skipped points
                        // keep adding to it.
                        distanceFromPreviousSectionPoint = 0;
                        GutterData.IrregularGutter gutterSection = new GutterData.IrregularGutter();
                        gutterSection.Point = sectionPoint;
                        gutterSection.Points = geometryPoints;
                        gutterSection.Station = stationOfPoints[i];
                        gutterSection.SectionAngle = lineAngle;
                        bool pointInModel;
                        // Invert is the surface elevation at the section point; the in-model flag
                        // is not consulted.
                        double inv = m_dtm.GetSurfaceElevation(sectionPoint.X, sectionPoint.Y, out pointInModel);
                        gutterSection.Invert = inv;
                        gutterSections.Add(gutterSection);
                    }
                    previousSectionPoint = firstGutterPoint;
                }
                GutterData.IrregularGutter[] gutterSectionArray = gutterSections.ToArray();
                gutterSectionResult = GutterCrossSectionResultEnum.NoError;
                GutterData gutterData = new GutterData();
                // Length is set to the number of sections, not to a distance.
                gutterData.Length = gutterSectionArray.Length;
                gutterData.Sections = gutterSectionArray;
                return gutterData;
            }
            gutterSectionResult = GutterCrossSectionResultEnum.DownstreamInletNotInDownstreamPath;
            return null;
        }

        /// <summary>
        /// Passes the stop inlet before the start inlet to the terrain model, and uses the class
        /// constant for depth.
        /// </summary>
        bool CheckIfGutterExistsBetweenTwoInlets(GeometryPoint startInlet, GeometryPoint stopInlet)
        {
            bool gutterExistsBetweenPoints = m_dtm.CheckIfDownstreamTracePassInlet(stopInlet, startInlet, MinimumLowPointDepth);
            return gutterExistsBetweenPoints;
        }

        /// <summary>
        /// Walks the terrain trace polylines from the upstream point in order and appends each open
        /// polyline to the result until one passes the downstream point within the tolerance; that
        /// polyline is cut at the matching segment. Returns false with a null list when the trace
        /// throws, returns null or never meets the downstream point.
        /// </summary>
        bool GetPathToDownstreamPoint(GeometryPoint upstreamPoint, GeometryPoint downstreamPoint, double minimumLowPointDepth, 
            double inletInPathTolerance, out IList<GeometryPoint> pointsInPath)
        {
            IList<GeometryPoint[]> points;
            try
            {
                points = m_dtm.GetTraceDownstreamPoints(upstreamPoint, minimumLowPointDepth);
            }
            catch
            {
                pointsInPath = null;
                return false;
            }
            if (points == null)
            {
                pointsInPath = null;
                return false;
            }
            pointsInPath = new List<GeometryPoint>();
            bool downstreamPointInPathFound = false;
            for (int i = 0; i < points.Count; i++)
            {
                GeometryPoint[] downstreamPoints = points[i];
                // Polylines whose first and last points coincide within 0.01 are skipped entirely.
                if (!CheckIfLineIsClosed(downstreamPoints))
                {
                    int lastIndex;
                    int segmentNumber;
                    // segmentNumber becomes the index of the last vertex to keep; the vertex
                    // fallback in CheckIfPointInDownstreamPath gives that vertex itself.
                    if (CheckIfPointInDownstreamPath(downstreamPoints, downstreamPoint, inletInPathTolerance,out segmentNumber))
                    {
                        lastIndex = segmentNumber;
                        downstreamPointInPathFound = true;
                    }
                    else
                    {
                        lastIndex = downstreamPoints.Length - 1;
                    }
                    for (int j = 0; j < lastIndex + 1; j++)
                    {
                        pointsInPath.Add(downstreamPoints[j]);
                    }
                    if (downstreamPointInPathFound)
                    {
                        GeometryPoint lastPoint;
                        // The end point is the inlet projected onto the segment after the kept
                        // vertex, or the polyline's last vertex when nothing follows it.
                        if (lastIndex < downstreamPoints.Length - 1)
                            lastPoint = GetPointInLinePerpendicularLineFromPoint(downstreamPoints[lastIndex], downstreamPoints[lastIndex + 1], downstreamPoint);
                        else
                            lastPoint = downstreamPoints[downstreamPoints.Length - 1];

                        //Often, the back calculation of lastPoint is lined up with its previous two points, and it will cause abnormity for the gutter
                        //this section of codes is to remove unnecessary points at the end of the section
                        if (lastIndex > 1)
                        {
                            // Trailing vertices are popped while the last one does not lie
                            // strictly between its predecessor and the end point in X or in Y; the
                            // loop stops once fewer than two points remain. lastIndex counts
                            // within the current polyline only, while pointsInPath may already
                            // hold earlier polylines.
                            bool needToRemovePoint = CheckIfNeedToRemoveLastPoint(pointsInPath, lastPoint);
                            while (needToRemovePoint)
                            {
                                pointsInPath.RemoveAt(pointsInPath.Count - 1);
                                needToRemovePoint = CheckIfNeedToRemoveLastPoint(pointsInPath, lastPoint);
                            }
                            // After trimming, a last vertex within 0.1 of the end point is also
                            // dropped, as long as another point stays.
                            if (pointsInPath.Count > 1 && GetDistanceBetweenTwoPoints(pointsInPath[pointsInPath.Count - 1], lastPoint) < SmallDistance)
                                pointsInPath.RemoveAt(pointsInPath.Count - 1);
                        }
                        
                        // The list now ends exactly at the inlet's projection, and break stops the
                        // scan of further polylines.
                        pointsInPath.Add(lastPoint);
                        break;
                    }
                }
            }
            if (!downstreamPointInPathFound)
            {
                pointsInPath.Clear();
                pointsInPath = null;
                return false;
            }
            else
            {
                //The downstream path can have a really sharp turn near the start,
                //so the points up to that turn are removed and the upstream inlet is aligned with the path
                pointsInPath = RemovePointsFromStartPointToChannel(pointsInPath);
                // The first point is replaced by the upstream point projected onto the line
                // through the first two points, which may lie beyond that segment.
                GeometryPoint secondPoint = GetPointInLinePerpendicularLineFromPoint(pointsInPath[0], pointsInPath[1], upstreamPoint);
                pointsInPath[0] = secondPoint;
            }
            
            return true;
        }

        /// <summary>
        /// Returns true when the last vertex does not progress toward p. With p1 = (0,0), p2 =
        /// (5,0) and p = (4,1), p2 is not strictly between the others in X (5 &gt; 4) or in Y (0 =
        /// 0), so it is removed. Fewer than two points returns false, which ends the caller's loop.
        /// </summary>
        bool CheckIfNeedToRemoveLastPoint(IList<GeometryPoint> pointsInPath, GeometryPoint p)
        {
            if (pointsInPath.Count < 2)
                return false;
            bool remove = true;
            GeometryPoint p1 = pointsInPath[pointsInPath.Count - 2];
            GeometryPoint p2 = pointsInPath[pointsInPath.Count - 1];
            if ((p1.X > p2.X && p2.X > p.X)
                || (p1.Y > p2.Y && p2.Y > p.Y)
                || (p1.X < p2.X && p2.X < p.X)
                || (p1.Y < p2.Y && p2.Y < p.Y))
                remove = false;
            return remove;
        }

        /// <summary>
        /// Finds the foot of the perpendicular from point onto the infinite line through the two
        /// points by intersecting y = ax + b with the perpendicular y = cx + d. Example: a line
        /// through (0,0) and (2,2) gives a = 1, b = 0, c = -1; the point (2,0) gives d = 2, x = 2 /
        /// 2 = 1, and the result is (1,1). Near-vertical or near-horizontal lines take the line's X
        /// or Y directly, which avoids an infinite or zero slope.
        /// </summary>
        GeometryPoint GetPointInLinePerpendicularLineFromPoint(GeometryPoint firstPointInLine, GeometryPoint secondPointInLine, GeometryPoint point)
        {
            if (Math.Abs(firstPointInLine.X - secondPointInLine.X) < SmallValue)
            {
                return new GeometryPoint(firstPointInLine.X, point.Y);
            }
            else if (Math.Abs(firstPointInLine.Y - secondPointInLine.Y) < SmallValue)
            {
                return new GeometryPoint(point.X, firstPointInLine.Y);
            }
            //y=xa+b;
            //y=xc+d;
            double line1Slope = (secondPointInLine.Y - firstPointInLine.Y) / (secondPointInLine.X - firstPointInLine.X);
            double line2Slope = -1 / line1Slope;
            double a = line1Slope;
            double b = firstPointInLine.Y - line1Slope * firstPointInLine.X;
            double c = line2Slope;
            double d = point.Y - line2Slope * point.X;
            double x = (d - b) / (a - c);
            double y = a * x + b;
            return new GeometryPoint(x, y);
        }

        /// <summary>
        /// Needs at least one point; X and Y are compared separately against 0.01 rather than as a
        /// Euclidean distance.
        /// </summary>
        bool CheckIfLineIsClosed(GeometryPoint[] points)
        {
            GeometryPoint firstPoint = points[0];
            GeometryPoint lastPoint = points[points.Length - 1];
            if (Math.Abs(firstPoint.X - lastPoint.X) < DistanceTolerance && Math.Abs(firstPoint.Y - lastPoint.Y) < DistanceTolerance)
                return true;
            else
                return false;
        }
        /// <summary>
        /// True if the point lies on any of the polylines according to
        /// MathLibrary.IsPointOnPolyline, with the tolerance used for both X and Y.
        /// </summary>
        bool CheckIfInletInDownstreamPath(IList<GeometryPoint[]> downPaths, GeometryPoint point, double tolerance)
        {
            for (int i = 0; i < downPaths.Count; i++)
            {
                GeometryPoint[] downPath = downPaths[i];
                int segmentNumber;
                if (MathLibrary.IsPointOnPolyline(point, downPath, new GeometryPoint(tolerance, tolerance), out segmentNumber))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// When the polyline test fails, the first vertex within the Euclidean tolerance is
        /// accepted and its own index returned, so the caller keeps the path up to and including
        /// that vertex.
        /// </summary>
        bool CheckIfPointInDownstreamPath(GeometryPoint[] downPath, GeometryPoint point, double tolerance, out int segmentNumber)
        {
            if (MathLibrary.IsPointOnPolyline(point, downPath, new GeometryPoint(tolerance, tolerance), out segmentNumber))
                return true;
            // sometimes, the related points of a point will all be closed to it, but they don't lay in a line.
            // So the vertex closed to the specific point within tolerance is treated as right point.
            else
                for (int j = 0; j < downPath.Length; j++)
                {
                    if (GetDistanceBetweenTwoPoints(point, downPath[j]) < tolerance)
                    {
                        segmentNumber = j;
                        return true;
                    }
                }
            return false;
        }

        /// <summary>
        /// Cuts the path at the first vertex, anywhere along it, where the turn exceeds 18 degrees:
        /// for A, B, C, D, E with a sharp turn at B, the result is B, C, D, E. Paths with fewer
        /// than four points after merging are returned unchanged, and a cut always keeps at least
        /// the last two points.
        /// </summary>
        IList<GeometryPoint> RemovePointsFromStartPointToChannel(IList<GeometryPoint > allPointsInDownstreamPoint)
        {
            allPointsInDownstreamPoint = RemoveVeryClosePoints(allPointsInDownstreamPoint);
            if (allPointsInDownstreamPoint.Count < 4)
                return allPointsInDownstreamPoint;
           
            bool needToRemovePoints = false;
            int index = -1;
            for (int i = 0; i < allPointsInDownstreamPoint.Count - 2; i++)
            {
                if (CalculateBendAngleOf3Points(allPointsInDownstreamPoint[i], allPointsInDownstreamPoint[i + 1], allPointsInDownstreamPoint[i + 2]) > BendAngleToRemovePoints)
                {
                    needToRemovePoints = true;
                    index = i;
                    break;
                }
            }
            if (needToRemovePoints)
            {
                IList<GeometryPoint> remainingPoints = new List<GeometryPoint>(allPointsInDownstreamPoint.Count - index - 1);
                for (int i = index + 1; i < allPointsInDownstreamPoint.Count; i++)
                {
                    remainingPoints.Add(allPointsInDownstreamPoint[i]);
                }
                return remainingPoints;
            }
            else
                return allPointsInDownstreamPoint;
        }

        /// <summary>
        /// Only pairs before the final pair decide whether to rebuild. Once rebuilding, each point
        /// closer than 0.01 to its original predecessor replaces the previously kept point, so of a
        /// run A, B, C with each step under 0.01 only C remains. When nothing needs merging, the
        /// input list itself is returned.
        /// </summary>
        IList<GeometryPoint> RemoveVeryClosePoints(IList<GeometryPoint> allPointsInDownstreamPoint)
        {
            bool needToRemovePoints = false;
            for (int i = 0; i < allPointsInDownstreamPoint.Count - 2; i++)
            {
                if (GetDistanceBetweenTwoPoints(allPointsInDownstreamPoint[i], allPointsInDownstreamPoint[i + 1]) < DistanceTolerance)
                {
                    needToRemovePoints = true;
                    break;
                }
            }
            if (needToRemovePoints)
            {
                IList<GeometryPoint> remainingPoints = new List<GeometryPoint>(allPointsInDownstreamPoint.Count);
                remainingPoints.Add(allPointsInDownstreamPoint[0]);
                for (int i = 1; i < allPointsInDownstreamPoint.Count; i++)
                {
                    if (GetDistanceBetweenTwoPoints(allPointsInDownstreamPoint[i], allPointsInDownstreamPoint[i - 1]) < DistanceTolerance)
                    {
                        remainingPoints.RemoveAt(remainingPoints.Count - 1);
                        remainingPoints.Add(allPointsInDownstreamPoint[i]);
                    }
                    else
                    {
                        remainingPoints.Add(allPointsInDownstreamPoint[i]);
                    }
                }
                return remainingPoints;
            }
            else
                return allPointsInDownstreamPoint;
        }
            
        /// <summary>
        /// this function calculate the total length of a polyline
        /// </summary>
        /// <param name="pointsInPath"></param>
        /// <returns></returns>
        double CalculatePolylineLength(IList<GeometryPoint> pointsInPath)
        {
            // An empty or single-point list gives 0, because the loop never runs.
            double polylineLength = 0;
            for (int i = 0; i < pointsInPath.Count - 1; i++)
            {
                polylineLength += MathLibrary.CalculateLineLength(pointsInPath[i], pointsInPath[i + 1]);
            }
            return polylineLength;
        }
        /// <summary>
        /// this function calculate the station of all points on a polyline
        /// </summary>
        /// <param name="pointsInPath"></param>
        /// <returns></returns>
        double[] CalculateStationOfAllPoints(IList<GeometryPoint> pointsInPath)
        {
            // Stations are cumulative segment lengths from the first point: with segment lengths 5
            // and 6 the stations are 0, 5 and 11. The list must hold at least one point.
            double[] stations = new double[pointsInPath.Count];
            double dist = 0;
            for (int i = 0; i < pointsInPath.Count - 1; i++)
            {
                stations[i] = dist;
                dist += MathLibrary.CalculateLineLength(pointsInPath[i], pointsInPath[i + 1]);
            }
            stations[pointsInPath.Count - 1] = dist;
            return stations;
        }

        /// <summary>
        /// calculate the bend angle of three points.  Method:
        /// firstly, caculate the vector of p1 to p2, then calculate the vector of p2 to p3, finally,
        /// find the angle between two vector.
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <returns></returns>
        double CalculateBendAngleOf3Points(GeometryPoint p1, GeometryPoint p2, GeometryPoint p3)
        {
            // The result is 0 for a straight continuation and π for a full reversal. A zero-length
            // leg divides by zero and gives NaN, which never compares greater than the bend
            // threshold in RemovePointsFromStartPointToChannel.
            double dirX1 = p2.X - p1.X;
            double dirY1 = p2.Y - p1.Y;
            double length1 = Math.Sqrt(dirX1 * dirX1 + dirY1 * dirY1);
            double dirCosX1 = dirX1 / length1;
            double dirCosY1 = dirY1 / length1;
            double dirX2 = p3.X - p2.X;
            double dirY2 = p3.Y - p2.Y;
            double length2 = Math.Sqrt(dirX2 * dirX2 + dirY2 * dirY2);
            double dirCosX2 = dirX2 / length2;
            double dirCosY2 = dirY2 / length2;
            double cosResult = dirCosX1 * dirCosX2 + dirCosY1 * dirCosY2;
            double angleResult = Math.Acos(cosResult);
            return angleResult;
        }

        double GetDistanceBetweenTwoPoints(GeometryPoint p1, GeometryPoint p2)
        {
            return Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
        }
    }
}
