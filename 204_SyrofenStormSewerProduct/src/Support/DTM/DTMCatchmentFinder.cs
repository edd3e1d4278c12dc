/*
 * Traces the boundary of the area that drains to a storm inlet across a triangulated terrain
 * model. A point counts as inside when the model's downstream trace from it passes the inlet, so
 * every decision is a yes/no probe. The public entry seeds a first point by marching outward from
 * the inlet and bisecting to the edge. The tracer then steps ahead, sweeps the step direction
 * until the inside/outside answer flips, and bisects again to land on the boundary, keeping the
 * catchment on its left. Settings, step sizes and flags that carry step decisions from one step to
 * the next live in instance fields. Tracing ends when the path winds round the inlet and returns
 * to its start; the result may then be trimmed near the inlet and simplified.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.StormSewerProduct.Support.DTM
{
    /// <summary>
    /// Holds one terrain model for its lifetime and is reconfigured on every call to the public
    /// entry, which rereads the settings into the fields below before searching.
    /// </summary>
    public class DTMCatchmentFinder
    {
        #region Constants

        //used to decide how far to search from the last point
        double m_step = 1.0;        //meter

        // when failed to find any point from the first found point with step
        // and need to search with other directions, X angle = m_angleStep * degree to find points
        double m_angleStep = 0.15324842212633139;

        // when searching first point for boundary, if two points in the upstream path are 
        // within m_smallDistance, the dtm will stop searching to save time and calculation length.
        double m_smallDistance = 0.05; //meter

        // when two points calculated are very close to each other, the exact boundary point is between them
        // perpendicular to the profile line. When searching points with certain angle, if after 5 trials
        // around each angle, the program still cannot find a valid point, the program will stop searching.
        const int MaxSearchOnePointTimes = 5;

        /// <summary>
        /// Number of start directions the entry tries: the heading along the upstream profile, then
        /// up to four rotated ones, before giving up and returning null.
        /// </summary>
        const int MaxNumOfTrials = 5;

        /// <summary>
        /// Rotation unit for retried start directions; trials 1 to 4 rotate by minus and plus one
        /// unit, then by minus and plus two units.
        /// </summary>
        const double TrialLineAngleChange = Math.PI / 8.0;

        /// <summary>
        /// Caps the search step relative to the inlet width, e.g. an inlet width of 0.4 limits
        /// m_step to 0.6; CalculateDistanceToSearchedPolyline also uses it as a plain distance
        /// limit.
        /// </summary>
        const double SearchStepMultiplierToInletWidth = 1.5;

        //avoid Null Elevation Error
        const double MaximumTryPointDistance = 1.0;    //meter

        const double RangeDistanceComparisonPercentage = 0.2;

        // when searching profile line, point is 0.2 meter away from this point
        const double PointDistanceToCenter = 0.2;

        // minimum depth above low point for flow to hold up (no flow from upstream to downstream) meter
        double m_minimumDepth = 0.1;

        // if the bend angle is larger than this value, we need to reduce the step size
        double m_bendAngleToReduceStep = Math.PI / 16.0;

        /// <summary>
        /// A step may be halved during segment validation only while it stays at or above m_step
        /// divided by this; with m_step 1.0 halving stops once the step falls below 0.1.
        /// </summary>
        const double RatioOfStepToMinimumStep = 10.0;

        const double CatchmentWidthToReduceStep = 1.0;

        const double RotationAngle = 0.17453292519943295;

        // if the closest distance to inlet is less than this distance
        // the search step size will be smaller
        double m_closeToInletDistance = 4.0;

        /// <summary>
        /// Tolerance handed to the line simplifier when simplification is switched on; replaced
        /// from the settings on every call.
        /// </summary>
        double m_maxPerpendicularDistance = 0.3;


        /// <summary>
        /// Simplification of the final boundary runs only when the settings turn this on.
        /// </summary>
        bool m_runSimplifyingCatchmentLine = false;

        /// <summary>
        /// Sideways offset used to test that a new segment has inside ground on its left and
        /// outside ground on its right; replaced from the settings on every call.
        /// </summary>
        double m_catchmentOverlapTolerance = 0.2;

        /// <summary>
        /// Only boundary points within this distance of the inlet centre can be removed when the
        /// inlet lies partly outside the original terrain model.
        /// </summary>
        const double InletRangeDistance = 3.0;
        /// <summary>
        /// Bisection tolerance for the narrow-area probe, and the weight that puts the vertex probe
        /// 1 percent of the way from a triangle vertex toward the last found point.
        /// </summary>
        const double VerySmallDistance = 0.01;
        /// <summary>
        /// A point closer than this to a triangle edge line or vertex counts as lying on it.
        /// </summary>
        const double DistanceForCheckingOnEdge = 0.1;
        /// <summary>
        /// A triangle whose shortest side is under this length is not used to extend the boundary.
        /// </summary>
        const double SmallTriangleSize = 0.5;
        /// <summary>
        /// A triangle whose angle opposite the shortest side is under this is not used to extend
        /// the boundary either.
        /// </summary>
        const double SmallTriangleAngle = Math.PI / 64.0;
        /// <summary>
        /// Largest difference between the current heading and the first segment's heading that
        /// still counts as having closed the loop.
        /// </summary>
        const double SmallAngleInSameDirection = Math.PI / 18.0;

        /// <summary>
        /// Closure through the starting triangle is considered only after the winding angle passes
        /// this, so a path that begins inside that triangle is not closed at once.
        /// </summary>
        const double AngleToCheckFirstLastPointInSameTriangle = 7.0 / 4.0 * Math.PI;

        #endregion

        #region Members
        /// <summary>
        /// Terrain model queried for triangles, downstream traces and the inside test that drives
        /// every search step.
        /// </summary>
        private DTMSettingElement m_dtm;
        /// <summary>
        /// Set after a FindOnePoint call needed more than one pass, so the next call starts at half
        /// the step. Boundary searches do not reset it.
        /// </summary>
        private bool m_reducedStepLastTime;
        /// <summary>
        /// Limits the narrow-area direction reversal to once per traced boundary; cleared at the
        /// start of each trace.
        /// </summary>
        bool m_reversedDirectionAtNarrowArea = false;
        /// <summary>
        /// Makes the next FindOnePoint use m_reverseDirectionStep instead of its usual step choice;
        /// cleared as soon as that call reads it.
        /// </summary>
        bool m_rightAfterReverseSearchDirection = false;
        /// <summary>
        /// Distance from the last point to the point the narrow-area probe found, reused as the
        /// next step length.
        /// </summary>
        double m_reverseDirectionStep = 0;

        #endregion

        #region Constructor

        public DTMCatchmentFinder(DTMSettingElement dtm)
        {
            m_dtm = dtm;
        }
        #endregion

        #region Static Variables Used for Inlet List Output Debug
        public static IList<IList<GeometryPoint>> InletList = new List<IList<GeometryPoint>>();

        public static IList<IList<double>> InletElevationList = new List<IList<double>>();
        #endregion


        #region Public Functions

        /// <summary>
        /// Overload without the original terrain model and inlet corners, so corner-based closure
        /// and removal of points outside the original model are both skipped.
        /// </summary>
        public IList<GeometryPoint[]> GetCatchmentBoundaryForInletLocation(GeometryPoint inletPoint, double inletWidthToUpstreamLine, 
            IList<GeometryPoint[]> upstreamPath,
            CatchmentDelineationSetting cds)
        {
            return GetCatchmentBoundaryForInletLocation(null, null, inletPoint, inletWidthToUpstreamLine, upstreamPath, cds);
        }

        /// <summary>
        /// Returns a list with one point array describing the boundary, or null when every start
        /// direction failed or the trace grew past 10000 points. upstreamPath needs at least one
        /// profile with two or more points, because the second point of the first profile sets the
        /// first heading.
        /// </summary>
        public IList<GeometryPoint[]> GetCatchmentBoundaryForInletLocation(DTMSettingElement originalDTM, 
            IList<GeometryPoint> inletCornerPoints, GeometryPoint inletPoint, double inletWidthToUpstreamLine,
            IList<GeometryPoint[]> upstreamPath,
            CatchmentDelineationSetting cds)
        {
            Console.WriteLine("Inlet Point: X = " + inletPoint.X + " Y = " + inletPoint.Y);

            // Settings must be read before the caps below, because reading them overwrites m_step
            // and m_angleStep.
            ReadCatchmentDelineationSettingData(originalDTM, cds);

            // With an inlet width of 0.5 and a step of 1.0 the step becomes 0.75.
            if (m_step > SearchStepMultiplierToInletWidth * inletWidthToUpstreamLine)
            {
                m_step = SearchStepMultiplierToInletWidth * inletWidthToUpstreamLine;
            }
            // Caps the sweep increment so that increment times step, the arc covered at the step
            // radius, is at most 1; with a step of 0.75 the increment is at most 1.333 radians.
            if (m_angleStep > 1.0 / m_step)
            {
                m_angleStep = 1.0 / m_step;
            }

            DateTime start = DateTime.Now;

            IList<GeometryPoint> points = null;
            GeometryPoint firstPointInBoundary;

            // The first heading points from the inlet toward the second point of the first
            // upstream profile, and the seed sits 0.2 m along it.
            double startLineAngle = CalculateAngleOfLine(inletPoint, upstreamPath[0][1]);
            double x = inletPoint.X + PointDistanceToCenter * Math.Cos(startLineAngle);
            double y = inletPoint.Y + PointDistanceToCenter * Math.Sin(startLineAngle);
            GeometryPoint middleP = new GeometryPoint(x, y);

            // Marches outward through the seed in m_step increments while traces still pass the
            // inlet, then bisects to the edge; the result is the first boundary point.
            FindExtendedPointInCatchmentBoundary(inletPoint, middleP, m_minimumDepth, m_step, out firstPointInBoundary);

            bool hasSearched = false;
            int trial = 0;
            // Sign of the next rotation; flipped after each retry so retries alternate sides of
            // the first heading.
            double searchedLineAngle = -1.0;

            // Each trial retraces from scratch, so a failed step anywhere in
            // FindAllPointsFromFirstPoint moves on to the next start direction.
            while (!hasSearched && trial < MaxNumOfTrials)
            {
                if (trial != 0)
                {
                    // Integer division gives multipliers 1, 1, 2, 2 for trials 1 to 4, so with the
                    // sign flips the headings are start minus pi/8, plus pi/8, minus pi/4 and plus
                    // pi/4.
                    int changeMultip = 1 + (trial - 1) / 2;
                    double newLineAngle = startLineAngle + searchedLineAngle * changeMultip * TrialLineAngleChange;

                    x = inletPoint.X + PointDistanceToCenter * Math.Cos(newLineAngle);
                    y = inletPoint.Y + PointDistanceToCenter * Math.Sin(newLineAngle);
                    middleP = new GeometryPoint(x, y);

                    // Re-seeds along the rotated heading; the boundary trace below then starts
                    // over from this seed.
                    FindExtendedPointInCatchmentBoundary(inletPoint, middleP, m_minimumDepth, m_step, out firstPointInBoundary);

                    searchedLineAngle *= -1.0;
                }

                // inletCornerPoints may be null, in which case the corner-based closure test is
                // skipped.
                hasSearched = FindAllPointsFromFirstPoint(inletCornerPoints, inletPoint, firstPointInBoundary,
                    m_minimumDepth, out points);

                trial++;
            }

            bool succeedToFindPoints = hasSearched;
            // The success test comes first, so points.Count is read only after a trace that ran to
            // completion.
            if (!succeedToFindPoints || points.Count > 10000)
            {
                return null;
            }

            //remove points that are outside of the terrain model.
            if (originalDTM != null)
            {
                // See RemovePointsOutsideOfTerrainModel for when points are actually dropped; when
                // no inlet corner lacks elevation the list comes back unchanged.
                points = RemovePointsOutsideOfTerrainModel(originalDTM, inletCornerPoints, inletPoint, points);
            }

            if (m_runSimplifyingCatchmentLine)
            {
                //simplify points to remove non-essential points
                LineSimplifier ls = new LineSimplifier();
                // Uses the perpendicular-distance tolerance taken from the settings.
                points = ls.GetSimplifiedPolygon(points, m_maxPerpendicularDistance);
            }

            GeometryPoint[] arr = points.ToArray();

            // Wrapped as a one-element list of arrays, the same shape as the upstream path input.
            IList<GeometryPoint[]> boundaryPath = new List<GeometryPoint[]>();
            boundaryPath.Add(arr);

            DateTime end = DateTime.Now;
            TimeSpan timeSpan = end - start;
            Console.WriteLine("run time:   " + timeSpan.ToString());

            return boundaryPath;
        }

        #endregion

        #region Private Functions


        /// <summary>
        /// Walks the boundary from firstPointInBoundary one step at a time with the catchment on
        /// the left of travel, appending to points in order. accuTurnAngle sums the change in
        /// bearing from the inlet to each new point, so one pass round the inlet adds up to about 2
        /// pi. Returns true only when a closure test fires with fewer than 10000 points; a failed
        /// step, a stuck trace or the size limit returns false so the caller can try another start
        /// direction.
        /// </summary>
        private bool FindAllPointsFromFirstPoint(IList<GeometryPoint> inletCornerPoints, GeometryPoint inletPoint, GeometryPoint firstPointInBoundary, 
            double minimumLowPointDepth, out IList<GeometryPoint> points)
        {
            // The reversal flags belong to one trace, so they are cleared here;
            // m_reducedStepLastTime keeps whatever the previous FindOnePoint call set.
            m_reversedDirectionAtNarrowArea = false;
            m_rightAfterReverseSearchDirection = false;
            // The list starts with the seed; points 0 and 1 later serve as the reference first
            // segment for the closure tests.
            points = new List<GeometryPoint>();
            points.Add(firstPointInBoundary);

            GeometryPoint3D p1, p2, p3;
            double z, area;
            // The triangle holding the first point is kept as a closed four-point ring; landing in
            // it again late in the trace is one of the closure tests.
            bool found = m_dtm.GetPointTriangleInfo(firstPointInBoundary.X, firstPointInBoundary.Y, out p1, out p2, out p3, out z, out area);
            GeometryPoint[] polygon1D = new GeometryPoint[4];
            polygon1D[0] = new GeometryPoint(p1.X, p1.Y);
            polygon1D[1] = new GeometryPoint(p2.X, p2.Y);
            polygon1D[2] = new GeometryPoint(p3.X, p3.Y);
            polygon1D[3] = new GeometryPoint(p1.X, p1.Y);

            double accuTurnAngle = 0.0;

            // The first heading runs from the inlet through the first boundary point, pointing
            // outward; FindOnePoint sweeps from there to find where the boundary continues.
            double firstLineAngle = CalculateAngleOfLine(inletPoint, firstPointInBoundary);
            double lineAngle = firstLineAngle;

            GeometryPoint p;
            double step = m_step;
            // With only one point in the list FindOnePoint skips the perpendicular probes, which
            // need more than two points.
            bool pFound = FindOnePoint(step, lineAngle, inletPoint, firstPointInBoundary, minimumLowPointDepth, points, out p);
            if (!pFound)
            {
                return false;
            }

            double lastLineAngle = CalculateAngleOfLine(inletPoint, p);
            accuTurnAngle += GetAngleDifference(lastLineAngle, firstLineAngle);

            points.Add(p);

            // From here on the next heading is the direction of the last segment, so each step
            // first tries to continue straight.
            lineAngle = CalculateAngleOfLine(firstPointInBoundary, p);

            GeometryPoint lastP = p;

            bool hasFinishedSearch = false;
            while (!hasFinishedSearch)   //compute the other points as starting from the (m_length, direction) position
            {
                GeometryPoint lastPointInBoundary;
                bool ptFound = FindOnePoint(step, lineAngle, inletPoint, lastP, minimumLowPointDepth, points, out lastPointInBoundary);
                if (!ptFound)
                {
                    return false;
                }

                // GetAngleDifference keeps each increment within [-pi, pi], so crossing the zero
                // bearing does not add a false full turn.
                double thisLineAngle = CalculateAngleOfLine(inletPoint, lastPointInBoundary);
                accuTurnAngle += GetAngleDifference(thisLineAngle, lastLineAngle);
                lastLineAngle = thisLineAngle;
                
                //1 check if haven't moved, if haven't,finish
                if (CheckIfTwoPointsAreInStepRange(firstPointInBoundary, lastP, step))
                {
                    // Closure near the start, tested when the previous point is within one step of
                    // the first point: more than a full turn with the inlet inside the ring ends
                    // the trace. The point just found is not appended in this case.
                    if (accuTurnAngle > 2.0 * Math.PI && CheckIfInletIsWithinCatchmentBoundary(inletPoint, points))
                    {
                        hasFinishedSearch = true;
                    }
                    // A net winding between -pi/2 and pi/2 means the ring did not go round the
                    // inlet centre, so the test falls back to the four inlet corners when they
                    // were supplied.
                    if (accuTurnAngle > -0.5 * Math.PI && accuTurnAngle < 0.5 * Math.PI)
                    {
                        if (inletCornerPoints != null && CheckIfOneOfInletCornerIsWithinCatchmentBoundary(inletCornerPoints, points))
                        {
                            hasFinishedSearch = true;
                        }
                    }
                }

                if (!hasFinishedSearch)
                {
                    // After most of a turn, a point that lands back in the starting triangle while
                    // heading within pi/18 of the first segment closes the loop; this branch
                    // appends the point before returning.
                    if (accuTurnAngle > AngleToCheckFirstLastPointInSameTriangle &&
                        MathLibrary.IsPointInPolygon(lastPointInBoundary, polygon1D))
                    {
                        double firstAngle = CalculateAngleOfLine(points[0], points[1]);
                        double angle = Math.Abs(firstAngle - lineAngle);
                        if (angle < SmallAngleInSameDirection)
                        {
                            hasFinishedSearch = true;
                            points.Add(lastPointInBoundary);
                            return true;
                        }
                    }

                    GeometryPoint extendedP;
                    // Tries to carry the new point further along a triangle edge or across its
                    // triangle, which can cover a whole facet in one step.
                    if (FindExtendedPointInTriangle(inletPoint, minimumLowPointDepth,
                        lastPointInBoundary, points[points.Count - 1], out extendedP))
                    {
                        lineAngle = CalculateAngleOfLine(inletPoint, extendedP);
                        double extendedAngleDiff = GetAngleDifference(lineAngle, lastLineAngle);
                        // The extension is kept only while the winding stays under this bound,
                        // which is slightly below 2 pi, so the extension alone cannot complete the
                        // loop.
                        if (accuTurnAngle + extendedAngleDiff < 6.273185307179586)
                        {
                            lastPointInBoundary = extendedP;
                            accuTurnAngle += extendedAngleDiff;
                            lastLineAngle = lineAngle;
                        }
                    }

                    // Appended before the tests below, which read points[0], points[1] and
                    // points[Count - 2].
                    points.Add(lastPointInBoundary);

                    // The next heading is the direction of the segment just added, and lastP moves
                    // on to its end.
                    lineAngle = CalculateAngleOfLine(lastP, lastPointInBoundary);
                    lastP = lastPointInBoundary;

                    // Same starting-triangle closure test as above, now for the possibly extended
                    // point, which is already in the list.
                    if (accuTurnAngle > AngleToCheckFirstLastPointInSameTriangle && MathLibrary.IsPointInPolygon(lastPointInBoundary, polygon1D))
                    {
                        double firstAngle = CalculateAngleOfLine(points[0], points[1]);
                        double angle = Math.Abs(firstAngle - lineAngle);
                        if (angle < SmallAngleInSameDirection)
                        {
                            hasFinishedSearch = true;
                            return true;
                        }
                    }
                    // Past a full turn and moving away from the first point means the trace has
                    // overshot its start; it is then cut where it first came back within one step
                    // of an earlier point.
                    if (accuTurnAngle > 2.0 * Math.PI)
                    {
                        double distFromFirstPointToCurrentPoint = GetDistanceBetweenTwoPoints(firstPointInBoundary, lastPointInBoundary);
                        double distFromFirstPointToPreviousPoint = GetDistanceBetweenTwoPoints(firstPointInBoundary, points[points.Count - 2]);
                        if (distFromFirstPointToCurrentPoint > distFromFirstPointToPreviousPoint)
                        {
                            int foundPointIndex;
                            if (CheckIfAnyFoundPointIsCloseToLast(points, lastP, step, out foundPointIndex))
                            {
                                // Keeps points from foundPointIndex to the end; e.g. 400 points
                                // with a match at index 30 leave 370, dropping the lead-in before
                                // the loop closed.
                                IList<GeometryPoint> lastPointsList = new List<GeometryPoint>(points.Count - foundPointIndex);

                                for(int i=0; i<points.Count-foundPointIndex; i++)
                                {
                                    lastPointsList.Add(points[i+foundPointIndex]);
                                }

                                hasFinishedSearch = true;
                                points = lastPointsList;
                            }
                        }
                    }
                }

                //3! to increase the speed of the loop
                int div;
                // The out value of Math.DivRem is the remainder, so the stuck test runs only when
                // the count is a multiple of 1000.
                Math.DivRem(points.Count, 1000, out div);
                if (div == 0)
                {
                    // A trace whose points cluster far from the inlet is treated as circling a
                    // closed-off area and is abandoned.
                    bool islandBug = CheckIfSearchIsStuckToSmallAreaInUpstream(points, inletPoint);
                    if (islandBug)
                    {
                        return false;
                    }
                }

                // The size limit ends the loop, and the return below then reports failure because
                // the count is not under 10000.
                if (points.Count > 10000)
                {
                    hasFinishedSearch = true;
                }
            }


            return hasFinishedSearch && points.Count < 10000;
        }

        /// <summary>
        /// Tries to move newPoint further along the boundary using the triangle that contains it.
        /// If newPoint lies on an edge that lastFoundPoint also lies on, the vertex ahead on that
        /// edge is taken when probes just off it show inside on the left and outside on the right.
        /// If newPoint is inside the triangle and lastFoundPoint is in or on the same triangle, the
        /// point is carried along the local slope direction to the triangle edge. Otherwise it
        /// returns false with a default point.
        /// </summary>
        bool FindExtendedPointInTriangle(GeometryPoint inletPoint, double minimumLowPointDepth, GeometryPoint newPoint, GeometryPoint lastFoundPoint,
            out GeometryPoint extendedPoint)
        {
            #region To Avoid Null Elevation Error
            //this causes diverted search path problem. when terrain model contains data gap
            //the searched point may belong to another triangle instead of its ajacent edge
            GeometryPoint3D p1 = new GeometryPoint3D(); ;
            GeometryPoint3D p2 = new GeometryPoint3D();
            GeometryPoint3D p3 = new GeometryPoint3D();
            double z;
            double area;
            bool found;
            try
            {
                // An exception from the lookup, or a triangle that is too small or too thin, turns
                // the extension off instead of failing the trace.
                found = m_dtm.GetPointTriangleInfo(newPoint.X, newPoint.Y, out p1, out p2, out p3, out z, out area);

                if (CheckIfTriangleIsTooSmallOrAngleTooSmall(new GeometryPoint(p1.X, p1.Y), new GeometryPoint(p2.X, p2.Y), new GeometryPoint(p3.X, p3.Y)))
                {
                    found = false;
                }
            }
            catch
            {
                found = false;
            }
            #endregion To Avoid Null Elevation Error

            if (!found)
            {
                extendedPoint = new GeometryPoint();
                return false;
            }

            // Edge indices: 0 is p1-p2, 1 is p2-p3, 2 is p3-p1.
            int newPointEdgeIndex = -1;
            bool isPointInEdge = FindEdgeIndexPointIn(newPoint, new GeometryPoint(p1.X, p1.Y), new GeometryPoint(p2.X, p2.Y), new GeometryPoint(p3.X, p3.Y),
                 out newPointEdgeIndex);

            if (isPointInEdge)
            {
                int pointIndex;

                // pointIndex names the end of that edge on lastFoundPoint's side; the switch below
                // takes the other end as secondPoint, the vertex ahead in the direction of travel.
                bool findPointAtTrianglePoint = FindPointInSameEdgeAndAdjacentNodeIndex(lastFoundPoint, newPoint, newPointEdgeIndex,
                    new GeometryPoint(p1.X, p1.Y), new GeometryPoint(p2.X, p2.Y), new GeometryPoint(p3.X, p3.Y), out pointIndex);

                GeometryPoint edgeNearestPoint = new GeometryPoint();
                if (findPointAtTrianglePoint)
                {
                    GeometryPoint secondPoint = new GeometryPoint();
                    bool pointFound = false;
                    switch (newPointEdgeIndex)
                    {
                        case 0:
                            edgeNearestPoint = new GeometryPoint(p1.X, p1.Y);
                            switch (pointIndex)
                            {
                                case 0:
                                    edgeNearestPoint = new GeometryPoint(p1.X, p1.Y);
                                    secondPoint = new GeometryPoint(p2.X, p2.Y);
                                    pointFound = true;
                                    break;
                                case 1:
                                    edgeNearestPoint = new GeometryPoint(p2.X, p2.Y);
                                    secondPoint = new GeometryPoint(p1.X, p1.Y);
                                    pointFound = true;
                                    break;
                            }
                            break;
                        case 1:
                            switch (pointIndex)
                            {
                                case 1:
                                    edgeNearestPoint = new GeometryPoint(p2.X, p2.Y);
                                    secondPoint = new GeometryPoint(p3.X, p3.Y);
                                    pointFound = true;
                                    break;
                                case 2:
                                    secondPoint = new GeometryPoint(p2.X, p2.Y);
                                    edgeNearestPoint = new GeometryPoint(p3.X, p3.Y);
                                    pointFound = true;
                                    break;
                            }
                            break;
                        case 2:
                            switch (pointIndex)
                            {
                                case 0:
                                    secondPoint = new GeometryPoint(p3.X, p3.Y);
                                    edgeNearestPoint = new GeometryPoint(p1.X, p1.Y);
                                    pointFound = true;
                                    break;
                                case 2:
                                    edgeNearestPoint = new GeometryPoint(p3.X, p3.Y);
                                    secondPoint = new GeometryPoint(p1.X, p1.Y);
                                    pointFound = true;
                                    break;
                            }
                            break;
                    }
                    if (pointFound)
                    {
                        // The probe centre sits 1 percent of the way from secondPoint toward
                        // lastFoundPoint, e.g. vertex (10,0) and last point (0,0) give (9.9,0),
                        // just short of the vertex on the edge.
                        double centerX = 0.99 * secondPoint.X + VerySmallDistance * lastFoundPoint.X;
                        double centerY = 0.99 * secondPoint.Y + VerySmallDistance * lastFoundPoint.Y;
                        double lineAngle = CalculateAngleOfLine(lastFoundPoint, secondPoint);
                        double angle2 = lineAngle + Math.PI / 2.0;
                        double angle1 = lineAngle - Math.PI / 2.0;
                        // Inside 0.05 m to the left and outside 0.05 m to the right means the
                        // boundary runs through the vertex, so the vertex becomes the extended
                        // point.
                        bool innerPtPerpendicularInCatchment = CheckIfInnerPointPerpendicularInCatchment(inletPoint, new GeometryPoint(centerX, centerY),
                            minimumLowPointDepth, lineAngle, 0.05);
                        bool outerPtPerpendicularInCatchment = CheckIfOuterPointPerpendicularInCatchment(inletPoint, new GeometryPoint(centerX, centerY),
                            minimumLowPointDepth, lineAngle, 0.05);
                        if (innerPtPerpendicularInCatchment && !outerPtPerpendicularInCatchment)
                        {
                            extendedPoint = secondPoint;
                            return true;
                        }
                    }
                }
            }
            else
            {
                int pointEdgeIndex;
                GeometryPoint[] polygon1D = new GeometryPoint[4];
                polygon1D[0] = new GeometryPoint(p1.X, p1.Y);
                polygon1D[1] = new GeometryPoint(p2.X, p2.Y);
                polygon1D[2] = new GeometryPoint(p3.X, p3.Y);
                polygon1D[3] = new GeometryPoint(p1.X, p1.Y);

                bool isLastPointInOneOfTriangleEdge = FindEdgeIndexPointIn(lastFoundPoint, new GeometryPoint(p1.X, p1.Y), new GeometryPoint(p2.X, p2.Y), new GeometryPoint(p3.X, p3.Y),
                   out pointEdgeIndex);
                // The extension applies only when the previous point shares this triangle, that is
                // when the last step stayed on one facet.
                if (MathLibrary.IsPointInPolygon(lastFoundPoint, polygon1D) || isLastPointInOneOfTriangleEdge)
                {
                    double lineAngle = CalculateAngleOfLine(lastFoundPoint, newPoint);
                    // The downstream slope direction, or its reverse if that is nearer the current
                    // heading, is used as the boundary direction across the facet.
                    double slopeDirection = FindSlopeDirectionOfPoint(newPoint);
                    double searchDirection = GetSearchDirection(lineAngle, slopeDirection);
                    // The segment from newPoint to a point 10000 m beyond the last point in that
                    // direction is intersected with the closed triangle ring, and the crossing
                    // becomes the extended point.
                    double x = lastFoundPoint.X + 10000.0 * Math.Cos(searchDirection);
                    double y = lastFoundPoint.Y + 10000.0 * Math.Sin(searchDirection);

                    int foundPointIndex;
                    double xPointCrossTriangleLine, yPointCrossTriangleLine;
                    if (MathLibrary.CheckIfLineIntersectWithPolyline(newPoint, new GeometryPoint(x, y),
                        polygon1D, out foundPointIndex, out xPointCrossTriangleLine, out yPointCrossTriangleLine))
                    {
                        extendedPoint = new GeometryPoint(xPointCrossTriangleLine, yPointCrossTriangleLine);
                        return true;
                    }
                }

            }
            extendedPoint = new GeometryPoint();
            return false;
        }

        /// <summary>
        /// Finds the shortest side L and, by the law of cosines, the angle opposite it. Example:
        /// sides 3, 4 and 5 give L = 3 and acos(0.8) = 0.64 rad, well above pi/64, and 3 is above
        /// SmallTriangleSize, so the triangle is kept.
        /// </summary>
        bool CheckIfTriangleIsTooSmallOrAngleTooSmall(GeometryPoint p1, GeometryPoint p2, GeometryPoint p3)
        {
            double d12 = GetDistanceBetweenTwoPoints(p1, p2);
            double d23 = GetDistanceBetweenTwoPoints(p2, p3);
            double d31 = GetDistanceBetweenTwoPoints(p3, p1);
            double L, a, b;
            if (d12 < d23 && d12 < d31)
            {
                L = d12;
                a = d23;
                b = d31;
            }
            else if (d23 < d12 && d23 < d31)
            {
                L = d23;
                a = d12;
                b = d31;
            }
            else
            {
                L = d31;
                a = d12;
                b = d23;
            }
            if (L < SmallTriangleSize)
            {
                return true;
            }
            double angle = Math.Acos((a * a + b * b - L * L) / (2.0 * a * b));
            if (angle < SmallTriangleAngle)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Law of cosines for the angle at p1 (angle1) and at p2 (angle2) of triangle p0-p1-p2;
        /// both at most pi/2 means p0 projects between p1 and p2.
        /// </summary>
        void CalculateTriangleAngle(GeometryPoint p0, GeometryPoint p1, GeometryPoint p2, out double angle1, out double angle2)
        {
            double p1p2 = GetDistanceBetweenTwoPoints(p1, p2);
            double p0p2 = GetDistanceBetweenTwoPoints(p0, p2);
            double p0p1 = GetDistanceBetweenTwoPoints(p0, p1);
            angle1 = Math.Acos((p1p2 * p1p2 + p0p1 * p0p1 - p0p2 * p0p2) / (2 * p1p2 * p0p1));
            angle2 = Math.Acos((p1p2 * p1p2 + p0p2 * p0p2 - p0p1 * p0p1) / (2 * p1p2 * p0p2));
        }

        /// <summary>
        /// We get the slope direction of the given point because for the close point on 
        /// the curve line, the trace direction of each other point are trivial from the given one
        /// </summary>
        double FindSlopeDirectionOfPoint(GeometryPoint p)
        {
            // Heading of the first segment of the downstream trace from p, in [0, 2 pi) because it
            // comes from CalculateAngleOfLine; the first trace must hold at least two points.
            IList<GeometryPoint[]> path = m_dtm.GetTraceDownstreamPoints(p, 0.0);
            GeometryPoint[] downStreamProfile = path[0];
            GeometryPoint firstPoint = downStreamProfile[0];
            GeometryPoint lastPoint = downStreamProfile[1];
            double slopeDirection = CalculateAngleOfLine(firstPoint, lastPoint);
            return slopeDirection;
        }

        /// <summary>
        /// Chooses between the aspect angle and its opposite, whichever differs less from the
        /// search angle by plain subtraction. Example: search 0.1 and aspect 3.3 give an opposite
        /// of 0.158 and differences 3.2 and 0.058, so 0.158 is returned.
        /// </summary>
        double GetSearchDirection(double searchedLineAngle, double aspectAngle)
        {
            double angle2;
            if (aspectAngle > Math.PI)
            {
                angle2 = aspectAngle - Math.PI;
            }
            else
            {
                angle2 = aspectAngle + Math.PI;
            }
            if (Math.Abs(searchedLineAngle - aspectAngle) < Math.Abs(searchedLineAngle - angle2))
            {
                return aspectAngle;
            }
            return angle2;
        }

        /// <summary>
        /// When p is within DistanceForCheckingOnEdge of at least one edge line, reports the edge
        /// strictly nearer than both others; if no edge is strictly nearest it returns false with
        /// -1.
        /// </summary>
        bool FindEdgeIndexPointIn(GeometryPoint p, GeometryPoint p1, GeometryPoint p2, GeometryPoint p3, out int edgeIndex)
        {
            LineSimplifier ls = new LineSimplifier();
            double dist12 = ls.GetDistanceToLine(p1, p2, p);
            double dist23 = ls.GetDistanceToLine(p2, p3, p);
            double dist31 = ls.GetDistanceToLine(p3, p1, p);
            if (dist12 < DistanceForCheckingOnEdge || dist23 < DistanceForCheckingOnEdge || dist31 < DistanceForCheckingOnEdge)
            {
                if (dist12 < dist23 && dist12 < dist31)
                {
                    edgeIndex = 0;
                    return true;
                }
                if (dist23 < dist12 && dist23 < dist31)
                {
                    edgeIndex = 1;
                    return true;
                }
                if (dist31 < dist12 && dist31 < dist23)
                {
                    edgeIndex = 2;
                    return true;
                }
            }
            edgeIndex = -1;
            return false;
        }

        /// <summary>
        /// Helper function to be used with FindEdgeIndexPointIn.
        /// </summary>
        bool FindPointAtTrianglePoint(GeometryPoint p, GeometryPoint p1, GeometryPoint p2, GeometryPoint p3, out int pointIndex)
        {
            // Returns the first vertex, in order p1, p2, p3, that lies within
            // DistanceForCheckingOnEdge of p, or -1.
            if (CheckIfTwoPointsAreInStepRange(p, p1, DistanceForCheckingOnEdge))
            {
                pointIndex = 0;
                return true;
            }
            if (CheckIfTwoPointsAreInStepRange(p, p2, DistanceForCheckingOnEdge))
            {
                pointIndex = 1;
                return true;
            }
            if (CheckIfTwoPointsAreInStepRange(p, p3, DistanceForCheckingOnEdge))
            {
                pointIndex = 2;
                return true;
            }
            pointIndex = -1;
            return false;
        }

        /// <summary>
        /// Helper function to be used with FindEdgeIndexPointIn.
        /// </summary>
        bool FindPointInSameEdgeAndAdjacentNodeIndex(GeometryPoint lastFoundPoint, GeometryPoint newPoint, int newPointInEdgeIndex,
            GeometryPoint p1, GeometryPoint p2, GeometryPoint p3, out int nodeIndex)
        {
            // Checks that lastFoundPoint lies on the same edge line as newPoint. If so it returns
            // the edge's first vertex when lastFoundPoint is nearer to it than newPoint is,
            // otherwise the second. Example: edge (0,0)-(10,0), last (2,0), new (5,0): 2 is less
            // than 5, so index 0.
            nodeIndex = -1;
            double dist;
            LineSimplifier ls = new LineSimplifier();
            switch (newPointInEdgeIndex)
            {
                case 0:
                    dist = ls.GetDistanceToLine(p1, p2, lastFoundPoint);
                    if (dist < DistanceForCheckingOnEdge)
                    {
                        if (GetDistanceBetweenTwoPoints(p1, lastFoundPoint) < GetDistanceBetweenTwoPoints(p1, newPoint))
                            nodeIndex = 0;
                        else
                            nodeIndex = 1;
                        return true;
                    }
                    break;
                case 1:
                    dist = ls.GetDistanceToLine(p2, p3, lastFoundPoint);
                    if (dist < DistanceForCheckingOnEdge)
                    {
                        if (GetDistanceBetweenTwoPoints(p2, lastFoundPoint) < GetDistanceBetweenTwoPoints(p2, newPoint))
                            nodeIndex = 1;
                        else
                            nodeIndex = 2;
                        return true;
                    }
                    break;
                case 2:
                    dist = ls.GetDistanceToLine(p3, p1, lastFoundPoint);
                    if (dist < DistanceForCheckingOnEdge)
                    {
                        if (GetDistanceBetweenTwoPoints(p3, lastFoundPoint) < GetDistanceBetweenTwoPoints(p3, newPoint))
                            nodeIndex = 2;
                        else
                            nodeIndex = 0;
                        return true;
                    }
                    break;
            }
            return false;
        }

        //From the last upstream profile, find the first point near the catchment boundary
        bool FindFirstPoint(double step, GeometryPoint startPoint, IList<GeometryPoint[]> upstreamPath,
            double minimumLowPointDepth, out GeometryPoint firstPoint)
        {
            // Seeds from the last point of the last upstream profile when its trace passes the
            // inlet. If not, and the profile's second point is inside, it walks along the profile
            // from there, keeping the last inside point. If even that point is outside, it bisects
            // between the inlet and it and skips the outward extension. With no profile it returns
            // false and a default point.
            if (upstreamPath != null && upstreamPath.Count > 0)
            {
                GeometryPoint[] lastUpstreamElement = upstreamPath[upstreamPath.Count - 1];
                GeometryPoint pointInCatchment = lastUpstreamElement[lastUpstreamElement.Length - 1];

                bool add1to2 = true;
                //check if the last point of last upstream profile is within boundary.
                //if it's not, search from the tail
                if (!m_dtm.CheckIfDownstreamTracePassInlet(startPoint, pointInCatchment, minimumLowPointDepth))
                {
                    GeometryPoint pointNotInCatchment = lastUpstreamElement[1];
                    //Find the point from tail to head that is within boundary
                    if (m_dtm.CheckIfDownstreamTracePassInlet(startPoint, pointNotInCatchment, minimumLowPointDepth))
                    {
                        pointInCatchment = pointNotInCatchment;
                        for (int index = 2; index < lastUpstreamElement.Length; index++)
                        {
                            GeometryPoint nextPoint = lastUpstreamElement[index];
                            if (!m_dtm.CheckIfDownstreamTracePassInlet(startPoint, nextPoint, minimumLowPointDepth))
                            {
                                break;
                            }
                            pointInCatchment = nextPoint;
                        }
                    }
                    //Find the last point from head to tail that's within boundary. 
                    else
                    {
                        add1to2 = false;
                        bool foundPoint = true;
                        pointInCatchment = FindPointCloseToBoundary(startPoint, startPoint, pointNotInCatchment, minimumLowPointDepth, out foundPoint);
                    }
                }

                //extend the point to go some distance upstream and make the curve more smooth
                if (add1to2)
                {
                    GeometryPoint extendedPoint;
                    // The extension marches away from startPoint until traces stop passing the
                    // inlet, then bisects to the boundary.
                    FindExtendedPointInCatchmentBoundary(startPoint, pointInCatchment, minimumLowPointDepth, step, out extendedPoint);
                    pointInCatchment = extendedPoint;
                }

                firstPoint = pointInCatchment;
                return true;
            }
            else
            {
                firstPoint = new GeometryPoint();
                return false;
            }
        }

        bool FindExtendedPointInCatchmentBoundary(GeometryPoint startPoint, GeometryPoint lastPoint, double minimumLowPointDepth, double step,
            out GeometryPoint pointInBoundary)
        {
            // The direction from startPoint to lastPoint is normalised so the step measured along
            // the line equals step. Example: a 45 degree line with step 1 gives dx 0.707.
            double length = GetDistanceBetweenTwoPoints(startPoint, lastPoint);
            double stepX = step * (lastPoint.X - startPoint.X) / length;
            double stepY = step * (lastPoint.Y - startPoint.Y) / length;
            bool hasFoundPoint = true;
            // Steps outward until the first outside point, then bisects between it and the last
            // inside point. The loop ends only through that bisection, so whenever the method
            // returns, it returns true. If the very first step is already outside, the bisection
            // starts from the input point.
            while (hasFoundPoint)             //inside the profile boundary
            {
                double x = lastPoint.X + stepX;
                double y = lastPoint.Y + stepY;

                GeometryPoint nextPoint = new GeometryPoint(x, y);

                if (m_dtm.CheckIfDownstreamTracePassInlet(startPoint, nextPoint, minimumLowPointDepth))
                {
                    lastPoint = nextPoint;
                }
                else    //not inside the catchment boundary, find the closest point to boundary
                {
                    bool foundPoint = true;
                    lastPoint = FindPointCloseToBoundary(startPoint, lastPoint, nextPoint, minimumLowPointDepth, out foundPoint);
                    hasFoundPoint = false;
                }
            }
            if (!hasFoundPoint)
            {
                pointInBoundary = lastPoint;
                return true;
            }
            pointInBoundary = new GeometryPoint();
            return false;
        }

        /// <summary>
        /// Finds the next boundary point one step from firstPoint. It picks a step length from the
        /// state flags and from how close outside ground is on the left. It then sweeps the
        /// heading: clockwise from an inside candidate until one falls outside, or counterclockwise
        /// from an outside candidate until one falls inside, and bisects between that pair. The new
        /// segment from the last stored point is validated, and the step is halved on failure. It
        /// returns true only with a bisected point.
        /// </summary>
        bool FindOnePoint(double searchStep, double lineAngle, GeometryPoint inletPoint, GeometryPoint firstPoint, double minimumLowPointDepth,
            IList<GeometryPoint> points, out GeometryPoint pointInCatchment)
        {
            double step = searchStep;

            double originalLineAngle = lineAngle;
            bool reduceStep = false;
            // A reversal on the previous call sets this call's step to the distance that reversal
            // moved.
            if (m_rightAfterReverseSearchDirection)
            {
                step = m_reverseDirectionStep;
                m_rightAfterReverseSearchDirection = false;
            }
            else
            {
                // After a call that needed retries this call starts at half the step; the branches
                // below may still override it.
                if (m_reducedStepLastTime)
                {
                    step = searchStep / 2.0;
                }

                double distanceBetweenInletAndLastPoint = GetDistanceBetweenTwoPoints(inletPoint, points[points.Count - 1]);
                // Within m_closeToInletDistance (4 m) of the inlet the step is one eighth, e.g.
                // 0.125 for a step of 1.
                if (distanceBetweenInletAndLastPoint < m_closeToInletDistance)
                {
                    step = searchStep / 8.0;
                }
                else if(points.Count > 2)
                {
                    // Probes to the left of the heading at 1, 0.5, 0.25 and 0.125. Inside at 1
                    // keeps the step; otherwise the first inside probe sets step/2, /4 or /8,
                    // capped at 1.2, 0.6 and 0.3. Example: step 4 with inside ground only at 0.25
                    // gives 1, capped to 0.6.
                    GeometryPoint lastPoint = points[points.Count - 1];

                    if (!CheckIfInnerPointPerpendicularInCatchment(inletPoint, lastPoint, minimumLowPointDepth,
                        lineAngle, 1.0))
                    {
                        if (!CheckIfInnerPointPerpendicularInCatchment(inletPoint, lastPoint, minimumLowPointDepth,
                            lineAngle, 0.5))
                        {
                            if (!CheckIfInnerPointPerpendicularInCatchment(inletPoint, lastPoint, minimumLowPointDepth,
                                lineAngle, 0.25))
                            {
                                if (!CheckIfInnerPointPerpendicularInCatchment(inletPoint, lastPoint, minimumLowPointDepth,
                                    lineAngle, 0.125))
                                {
                                    // Outside ground within 0.125 on the left means the catchment
                                    // is narrow here, so the step drops to one sixteenth, at most
                                    // 0.15, and the bisection tolerance tightens to 0.02.
                                    reduceStep = true;
                                    step = searchStep / 16.0;
                                    if (step > 0.15)
                                    {
                                        step = 0.15;
                                    }

                                    // Still outside at 0.0625: bisects with tolerance 0.01 from
                                    // the last point toward a point 0.125 to its left. A boundary
                                    // more than 0.02 away is returned directly as the next point,
                                    // and the flags make the next call step by that same distance;
                                    // this happens at most once per trace.
                                    if (!CheckIfInnerPointPerpendicularInCatchment(inletPoint, lastPoint, minimumLowPointDepth,
                                        lineAngle, 0.0625) && !m_reversedDirectionAtNarrowArea)
                                    {
                                        double angle2 = lineAngle + Math.PI / 2.0;
                                        GeometryPoint thePoint = points[points.Count - 1];
                                        double distance = 0.125;
                                        double x = thePoint.X + distance * Math.Cos(angle2);
                                        double y = thePoint.Y + distance * Math.Sin(angle2);
                                        bool foundPoint;
                                        GeometryPoint foundPointCloseToBoundary = FindPointCloseToBoundary(inletPoint, thePoint, new GeometryPoint(x, y), 
                                            minimumLowPointDepth, VerySmallDistance, out foundPoint);
                                        if (foundPoint)
                                        {
                                            double distanceBetweenPoints = GetDistanceBetweenTwoPoints(thePoint, foundPointCloseToBoundary);
                                            if (distanceBetweenPoints > 0.02)
                                            {
                                                m_reversedDirectionAtNarrowArea = true;
                                                m_rightAfterReverseSearchDirection = true;
                                                pointInCatchment = foundPointCloseToBoundary;
                                                m_reverseDirectionStep = distanceBetweenPoints;
                                                return true;
                                            } 
                                        }
                                    }
                                }
                                else
                                {
                                    step = searchStep / 8.0;
                                    if (step > 0.3)
                                    {
                                        step = 0.3;
                                    }
                                }

                            }
                            else
                            {
                                step = searchStep / 4.0;
                                if (step > 0.6)
                                {
                                    step = 0.6;
                                }
                            }
                        }
                        else
                        {
                            step = searchStep / 2.0;
                            if (step > 1.2)
                            {
                                step = 1.2;
                            }
                        }
                    }
                }

            }

            double distanceToofCloseToCatchmentBoundary;
            // The bisection tolerance is m_smallDistance, or 0.02 when the narrow-area branch
            // reduced the step.
            if (!reduceStep)
            {
                distanceToofCloseToCatchmentBoundary = m_smallDistance;
            }
            else
            {
                distanceToofCloseToCatchmentBoundary = 0.02;
            }

            pointInCatchment = new GeometryPoint();
            double angStep = m_angleStep;
            bool searchPoint = true;
            int searchTimes = 0;

            bool hasFindPointInCatchment = false;
            bool hasFindPointInCatchmentAndNotCloseToCatchmentBoundary = false;

            GeometryPoint foundPointInCatchment = new GeometryPoint();
            // Each pass tries one step length; searchTimes counts passes against
            // MaxSearchOnePointTimes.
            while (searchPoint)
            {
                // Every pass restarts the sweep from the incoming heading.
                lineAngle = originalLineAngle;
                searchTimes++;
                double xx = firstPoint.X + step * Math.Cos(lineAngle);
                double yy = firstPoint.Y + step * Math.Sin(lineAngle);
                GeometryPoint inCatchmentPoint = new GeometryPoint(xx, yy);

                pointInCatchment = new GeometryPoint();

                // Inside: rotate clockwise by m_angleStep until a candidate falls outside, then
                // bisect between the last inside and the first outside candidates.
                if (m_dtm.CheckIfDownstreamTracePassInlet(inletPoint, inCatchmentPoint, minimumLowPointDepth))
                {
                    hasFindPointInCatchment = true;
                    pointInCatchment = inCatchmentPoint;
                    bool foundPoint = false;
                    while (!foundPoint)
                    {
                        lineAngle -= angStep;
                        xx = firstPoint.X + step * Math.Cos(lineAngle);
                        yy = firstPoint.Y + step * Math.Sin(lineAngle);
                        inCatchmentPoint = new GeometryPoint(xx, yy);
                        if (m_dtm.CheckIfDownstreamTracePassInlet(inletPoint, inCatchmentPoint, minimumLowPointDepth))
                            pointInCatchment = inCatchmentPoint;
                        else
                        {
                            bool nearCatchmentPoint = true;
                            pointInCatchment = FindPointCloseToBoundary(inletPoint, pointInCatchment, inCatchmentPoint, minimumLowPointDepth, 
                                distanceToofCloseToCatchmentBoundary,
                                out nearCatchmentPoint);

                            foundPoint = true;
                            searchPoint = false;
                            // nearCatchmentPoint is the bisection's success flag; only a bisected
                            // point is remembered as a result.
                            if (nearCatchmentPoint)
                            {
                                hasFindPointInCatchmentAndNotCloseToCatchmentBoundary = true;
                                foundPointInCatchment = pointInCatchment;
                            } 
                        }

                        // The clockwise sweep stops once the heading passes -2 pi. In the first
                        // five passes it keeps the last inside candidate for the checks below;
                        // later passes return the best bisected point so far.
                        if (lineAngle < -2.0 * Math.PI)
                        {
                            if (searchTimes <= MaxSearchOnePointTimes)
                                break;
                            else
                            {
                                if (hasFindPointInCatchmentAndNotCloseToCatchmentBoundary)
                                {
                                    pointInCatchment = foundPointInCatchment;
                                    return true;
                                }
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    // Outside: rotate counterclockwise until a candidate falls inside, then bisect
                    // between it and the previous outside candidate.
                    bool foundPoint = false;
                    GeometryPoint pointNotInCatchment = inCatchmentPoint;
                    while (!foundPoint)   // foundPoint == false
                    {
                        lineAngle += angStep;
                        xx = firstPoint.X + step * Math.Cos(lineAngle);
                        yy = firstPoint.Y + step * Math.Sin(lineAngle);
                        inCatchmentPoint = new GeometryPoint(xx, yy);
                        if (m_dtm.CheckIfDownstreamTracePassInlet(inletPoint, inCatchmentPoint, minimumLowPointDepth))
                        {
                            hasFindPointInCatchment = true;
                            pointInCatchment = inCatchmentPoint;
                            bool nearCatchmentPoint = true;
                            pointInCatchment = FindPointCloseToBoundary(inletPoint, pointInCatchment, pointNotInCatchment, minimumLowPointDepth, 
                                distanceToofCloseToCatchmentBoundary,
                                out nearCatchmentPoint);

                            foundPoint = true;
                            searchPoint = false;
                            if (nearCatchmentPoint)
                            {
                                hasFindPointInCatchmentAndNotCloseToCatchmentBoundary = true;
                                foundPointInCatchment = pointInCatchment;
                            }
                        }                        
                        else
                        {
                            pointNotInCatchment = inCatchmentPoint;
                            // The counterclockwise sweep stops once the heading passes 4 pi; on
                            // late passes it logs both locations and returns the best bisected
                            // point, if any.
                            if (lineAngle > 4.0 * Math.PI)
                            {
                                if (searchTimes > MaxSearchOnePointTimes)
                                {
                                    Console.WriteLine("Cannot find next point at: X = " + firstPoint.X + "  Y = " + firstPoint.Y);

                                    Console.WriteLine("Inlet point: X = " + inletPoint.X + "  Y = " + inletPoint.Y);

                                    if (hasFindPointInCatchmentAndNotCloseToCatchmentBoundary)
                                    {
                                        pointInCatchment = foundPointInCatchment;
                                        return true;
                                    }
                                    return false;
                                }
                            }
                        }
                        // On early passes the sweep ends here and the checks after the sweeps
                        // decide whether to retry.
                        if (lineAngle > 4.0 * Math.PI)
                        {
                            if (searchTimes <= MaxSearchOnePointTimes)
                            {
                                break;
                            }
                            else
                            {
                                if (hasFindPointInCatchmentAndNotCloseToCatchmentBoundary)
                                {
                                    pointInCatchment = foundPointInCatchment;
                                    return true;
                                }
                                return false;
                            }
                        }
                    }
                }

                // Once any pass has found inside ground, the new segment is checked at its
                // quarter, half and three-quarter points.
                if (hasFindPointInCatchment)
                {
                    if (searchTimes > MaxSearchOnePointTimes)
                    {
                        searchPoint = false;
                    }
                    else
                    {
                        // mp0, mp1 and mp2 sit at 1/4, 1/2 and 3/4 of the way from the last stored
                        // point to the candidate.
                        GeometryPoint mp1 = GetMiddlePoint(points[points.Count - 1], pointInCatchment);
                        GeometryPoint mp0 = GetMiddlePoint(points[points.Count - 1], mp1);
                        GeometryPoint mp2 = GetMiddlePoint(mp1, pointInCatchment);

                        IList<GeometryPoint> middlePoints = new List<GeometryPoint>(3);
                        middlePoints.Add(mp0);
                        middlePoints.Add(mp1);
                        middlePoints.Add(mp2);

                        double angleOfNewPoints = CalculateAngleOfLine(points[points.Count - 1], pointInCatchment);

                        // The segment fails if any point m_catchmentOverlapTolerance to its left
                        // is outside, or any point that far to its right is inside. The step is
                        // then halved and the sweep repeated unless it drops below m_step / 10.
                        // Example: from step 1 with m_step 1, retries run at 0.5, 0.25 and 0.125
                        // and stop at 0.0625.
                        if (!CheckIfAllInnerMiddlePointsPerpendicularInCatchment(inletPoint, middlePoints, minimumLowPointDepth, angleOfNewPoints, m_catchmentOverlapTolerance) 
                            || CheckIfMiddlePointsPerpendicularExtendedInCatchment(inletPoint, middlePoints, minimumLowPointDepth, angleOfNewPoints, m_catchmentOverlapTolerance))
                        {
                            step /= 2.0;
                            if (step < (m_step / RatioOfStepToMinimumStep))
                            {
                                searchPoint = false;
                            }
                            else
                            {
                                searchPoint = true;
                            }
                        }
                    }
                }
                else
                {
                    // Nothing inside yet: halve the step and retry while passes remain, then fall
                    // back to the best bisected point if there is one.
                    if (searchTimes < MaxSearchOnePointTimes)
                    {
                        step /= 2.0;
                        searchPoint = true;
                    }
                    else
                    {
                        if (hasFindPointInCatchmentAndNotCloseToCatchmentBoundary)
                        {
                            pointInCatchment = foundPointInCatchment;
                            return true;
                        }
                        return false;
                    }
                }
            }

            // More than one pass means the step had to shrink, so the next call starts at half the
            // step.
            if (searchTimes > 1)
                m_reducedStepLastTime = true;
            else
                m_reducedStepLastTime = false;

            if (hasFindPointInCatchmentAndNotCloseToCatchmentBoundary)
            {
                pointInCatchment = foundPointInCatchment;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the perpendicular distance from p to the traced polyline near its closest stored
        /// point, or -1. Only indices Count-3 down to 1 are scanned, so fewer than four points give
        /// -1. A closest point farther than 1.5 also gives -1. The segment after the closest point
        /// is tried first, then the one before, each only when p projects between its ends.
        /// </summary>
        private double CalculateDistanceToSearchedPolyline(GeometryPoint p, IList<GeometryPoint> points)
        {
            double minDist = 99999999.0;
            int minIndex = points.Count - 3;
            for (int i = points.Count - 3; i > 0; i--)
            {
                double dist = GetDistanceBetweenTwoPoints(p, points[i]);
                if (dist < minDist)
                {
                    minDist = dist;
                    minIndex = i;
                }
            }
            if (minDist > SearchStepMultiplierToInletWidth)
            {
                return -1; 
            }

            double angle1, angle2;
            CalculateTriangleAngle(p, points[minIndex], points[minIndex + 1], out angle1, out angle2);
            LineSimplifier ls = new LineSimplifier();
            if (angle1 <= Math.PI / 2.0 && angle2 <= Math.PI / 2.0)
            {
                double distanceToPerpendicular = ls.GetDistanceToLine(points[minIndex], points[minIndex + 1], p);
                return distanceToPerpendicular;
            }

            CalculateTriangleAngle(p, points[minIndex - 1], points[minIndex], out angle1, out angle2);
            if (angle1 <= Math.PI / 2.0 && angle2 <= Math.PI / 2.0)
            {
                double distanceToPerpendicular = ls.GetDistanceToLine(points[minIndex - 1], points[minIndex], p);
                return distanceToPerpendicular;
            }
  
            return -1;
        }

        /// <summary>
        /// Uses m_smallDistance as the bisection tolerance.
        /// </summary>
        GeometryPoint FindPointCloseToBoundary(GeometryPoint inletPoint, GeometryPoint lastPointInCatchment, GeometryPoint lastPointNotInCatchment,
            double minimumLowPointDepth, out bool foundPoint)
        {
            return FindPointCloseToBoundary(inletPoint, lastPointInCatchment, lastPointNotInCatchment, minimumLowPointDepth, m_smallDistance, 
                out foundPoint);
        }

        /// <summary>
        /// Bisects between an inside point and an outside point until the midpoint is within the
        /// tolerance of the inside end. Example with tolerance 0.05 and a 1 m gap: the midpoint
        /// distances are 0.5, 0.25, 0.125, 0.0625 and 0.03125, so the fifth midpoint ends the
        /// search.
        /// </summary>
        GeometryPoint FindPointCloseToBoundary(GeometryPoint inletPoint, GeometryPoint lastPointInCatchment, GeometryPoint lastPointNotInCatchment,
            double minimumLowPointDepth, double SmallDistanceTolerance, out bool foundPoint)
        {
            bool hasFoundPoint = false;
            while (!hasFoundPoint)
            {
                GeometryPoint midPoint = GetMiddlePoint(lastPointInCatchment, lastPointNotInCatchment);
                // Only inside midpoints replace the inside end, and an outside midpoint returns
                // the inside end, so the result is inside whenever the starting inside point is.
                if (m_dtm.CheckIfDownstreamTracePassInlet(inletPoint, midPoint, minimumLowPointDepth))
                {
                    double distance = GetDistanceBetweenTwoPoints(lastPointInCatchment, midPoint);
                    if (distance < SmallDistanceTolerance)
                    {
                        hasFoundPoint = true;
                        foundPoint = true;
                        return midPoint;
                    }
                    lastPointInCatchment = midPoint;
                }
                else
                {
                    double distance = GetDistanceBetweenTwoPoints(lastPointInCatchment, midPoint);
                    if (distance < SmallDistanceTolerance)
                    {
                        foundPoint = true;
                        return lastPointInCatchment;
                    }
                    lastPointNotInCatchment = midPoint;
                }
            }
            foundPoint = false;
            return new GeometryPoint();
        }

        /// <summary>
        /// Looks for the earliest point among indices 1 up to half the count, exclusive, that lies
        /// within step of lastPoint; with 400 points it checks 1 to 199. Index 0 is skipped, and 0
        /// is returned when nothing matches.
        /// </summary>
        bool CheckIfAnyFoundPointIsCloseToLast(IList<GeometryPoint> points, GeometryPoint lastPoint, double step, out int foundPointIndex)
        {
            int end = (int)(points.Count * 0.5);
            for (int i = 1; i < end; i++)
            {
                GeometryPoint p = points[i];
                if (CheckIfTwoPointsAreInStepRange(p, lastPoint, step))
                {
                    foundPointIndex = i;
                    return true;
                }
            }
            foundPointIndex = 0;
            return false;
        }

        /// <summary>
        /// For each axis, doubles the mean deviation above and below the centroid and keeps the
        /// smaller as a width. It reports stuck when both widths are under 20 percent of the
        /// centroid's distance to the inlet. Example: a centroid 50 m away with widths 6 and 8 is
        /// stuck, as both are under 10.
        /// </summary>
        bool CheckIfSearchIsStuckToSmallAreaInUpstream(IList<GeometryPoint> points, GeometryPoint inletPoint)
        {
            double totalx = 0.0;
            double totaly = 0.0;
            for (int i = 0; i < points.Count; i++)
            {
                totalx += points[i].X;
                totaly += points[i].Y;
            }
            double averagex = totalx / points.Count;
            double averagey = totaly / points.Count;
            double maxx = 0.0;
            double minx = 0.0;
            double maxy = 0.0;
            double miny = 0.0;
            int maxNumx = 0; int minNumx = 0;
            int maxNumy = 0; int minNumy = 0;

            for (int i = 0; i < points.Count; i++)
            {
                GeometryPoint point = points[i];
                if (point.X > averagex)
                {
                    maxx += (point.X - averagex);
                    maxNumx += 1;
                }
                else if (point.X < averagex)
                {
                    minx += (averagex - point.X);
                    minNumx += 1;
                }
                if (point.Y > averagey)
                {
                    maxy += (point.Y - averagey);
                    maxNumy += 1;
                }
                else if (point.Y < averagey)
                {
                    miny += (averagey - point.Y);
                    minNumy += 1;
                }
            }

            double maxxavg = 2.0 * maxx / maxNumx;
            double minxavg = 2.0 * minx / minNumx;
            double xwidth = maxxavg < minxavg ? maxxavg : minxavg;
            double maxyavg = 2.0 * maxy / maxNumy;
            double minyavg = 2.0 * miny / minNumy;
            double ywidth = maxyavg < minyavg ? maxyavg : minyavg;

            double distanceToInlet = Math.Sqrt((averagex - inletPoint.X) * (averagex - inletPoint.X)
                + (averagey - inletPoint.Y) * (averagey - inletPoint.Y));

            if (xwidth < 0.2 * distanceToInlet && ywidth < 0.2 * distanceToInlet)
            {
                return true;
            }
            return false;
        }

        #region Points out of DTM are constantly removed
        /// <summary>
        /// Acts only when some inlet corner has no elevation in the original model. Points within
        /// InletRangeDistance of the inlet centre are then dropped where the original model has no
        /// elevation; all other points are kept in order.
        /// </summary>
        IList<GeometryPoint> RemovePointsOutsideOfTerrainModel(DTMSettingElement originalDTM, IList<GeometryPoint> inletCornerPoints,
            GeometryPoint inletCenterPoint, IList<GeometryPoint> points)
        {
            double z;
            bool found;

            bool inletPointOutsideOfOriginalDTM = false;

            if (originalDTM == null || inletCornerPoints == null)
            {
                return points;
            }

            // One corner without elevation is enough, so the scan stops there.
            for (int i = 0; i < inletCornerPoints.Count; i++)
            {
                z = originalDTM.GetSurfaceElevation(inletCornerPoints[i].X, inletCornerPoints[i].Y, out found);
                if (!found)
                {
                    inletPointOutsideOfOriginalDTM = true;
                    break;
                }
            }
            if (!inletPointOutsideOfOriginalDTM)
            {
                return points;
            }
            IList<GeometryPoint> pointInOriginalTerrainModel = new List<GeometryPoint>();
            for (int i = 0; i < points.Count; i++)
            {
                // Only points near the inlet centre get the elevation check; the rest pass through
                // unchanged.
                if (CheckIfTwoPointsAreInStepRange(points[i], inletCenterPoint, InletRangeDistance))
                {
                    z = originalDTM.GetSurfaceElevation(points[i].X, points[i].Y, out found);
                    if (found)
                    {
                        pointInOriginalTerrainModel.Add(points[i]);
                    } 
                }
                else
                {
                    pointInOriginalTerrainModel.Add(points[i]);
                }
            }

            return pointInOriginalTerrainModel;
        }

        #endregion

        /// <summary>
        /// Strict comparison: points exactly step apart are not in range.
        /// </summary>
        private bool CheckIfTwoPointsAreInStepRange(GeometryPoint point1, GeometryPoint point2, double step)
        {
            double distance = Math.Sqrt((point1.X - point2.X) * (point1.X - point2.X)
                + (point1.Y - point2.Y) * (point1.Y - point2.Y));
            if (distance < step)
            {
                return true;
            }
            return false;
        }

        private bool CheckIfInletIsWithinCatchmentBoundary(GeometryPoint inletPoint, IList<GeometryPoint> points)
        {
            // The ring is closed by repeating the first point before the point-in-polygon test.
            GeometryPoint[] arr = new GeometryPoint[points.Count + 1];
            for (int i = 0; i < points.Count; i++)
            {
                arr[i] = points[i];
            }
            arr[points.Count] = points[0];

            return MathLibrary.IsPointInPolygon(inletPoint, arr);
        }

        private bool CheckIfOneOfInletCornerIsWithinCatchmentBoundary(IList<GeometryPoint> inletCornerPoints, IList<GeometryPoint> points)
        {
            // Tests exactly the four corners at indices 0 to 3, so inletCornerPoints needs at
            // least four entries.
            GeometryPoint[] arr = new GeometryPoint[points.Count + 1];
            for (int i = 0; i < points.Count; i++)
            {
                arr[i] = points[i];
            }
            arr[points.Count] = points[0];

            return MathLibrary.IsPointInPolygon(inletCornerPoints[0], arr) ||
                MathLibrary.IsPointInPolygon(inletCornerPoints[1], arr) ||
                MathLibrary.IsPointInPolygon(inletCornerPoints[2], arr) ||
                MathLibrary.IsPointInPolygon(inletCornerPoints[3], arr);
        }

        /// <summary>
        /// Returns the heading from firstP to secondP in [0, 2 pi). Example: (0,0) to (1,-1) gives
        /// atan(-1) = -pi/4, shifted to 7 pi/4; (0,0) to (-1,-1) gives pi + pi/4. Equal points take
        /// the vertical branch and give 3 pi/2.
        /// </summary>
        private double CalculateAngleOfLine(GeometryPoint firstP, GeometryPoint secondP)
        {
            double lineAngle;
            if (secondP.X == firstP.X)
            {
                if (secondP.Y > firstP.Y)
                {
                    lineAngle = Math.PI / 2.0;
                }
                else
                {
                    lineAngle = -Math.PI / 2.0;
                }
            }
            else if (secondP.X > firstP.X)
            {
                lineAngle = Math.Atan((secondP.Y - firstP.Y) / (secondP.X - firstP.X));
            }
            else
            {
                lineAngle = Math.PI + Math.Atan((secondP.Y - firstP.Y) / (secondP.X - firstP.X));
            }

            if (lineAngle < 0)
            {
                lineAngle += 2.0 * Math.PI;
            }

            return lineAngle;
        }

        /// <summary>
        /// return secondPointAngle - firstPointAngle.
        /// It returns a difference angle by adjust the angle difference in -Math.Pi, Math.Pi
        /// </summary>
        double GetAngleDifference(double secondPointAngle, double firstPointAngle)
        {
            // Example: 0.1 - 6.2 = -6.1 is below -pi, so 2 pi is added, giving about 0.18; inputs
            // in [0, 2 pi) come out within [-pi, pi].
            double p = secondPointAngle - firstPointAngle;
            if (p < -Math.PI)
            {
                return p + 2.0 * Math.PI;
            }
            if (p > Math.PI)
            {
                return p - 2.0 * Math.PI;
            }
            return p;
        }

        // new line* from the last point of first line* to the first point of second line*
        private double CalculateBendAngleOf3Points(GeometryPoint p1, GeometryPoint p2, GeometryPoint p3)
        {
            // Angle between the directions p1 to p2 and p2 to p3 from the dot product of unit
            // vectors: 0 when going straight on, pi when turning back.
            double p1p2DiffX = p2.X - p1.X;
            double p1p2DiffY = p2.Y - p1.Y;
            double squareSum12 = Math.Sqrt((p1p2DiffX * p1p2DiffX) + (p1p2DiffY * p1p2DiffY));
            double normalized12X = p1p2DiffX / squareSum12;
            double normalized12Y = p1p2DiffY / squareSum12;
            double p2p3DiffX = p3.X - p2.X;
            double p2p3DiffY = p3.Y - p2.Y;
            double squareSum23 = Math.Sqrt((p2p3DiffX * p2p3DiffX) + (p2p3DiffY * p2p3DiffY));
            double normalized23X = p2p3DiffX / squareSum23;
            double normalized23Y = p2p3DiffY / squareSum23;
            double cosAngle = normalized12X * normalized23X + normalized12Y * normalized23Y;
            double angle = Math.Acos(cosAngle);

            return angle;
        }
        #region DTMCatchmentFinder Helper Function

        GeometryPoint GetMiddlePoint(GeometryPoint p1, GeometryPoint p2)
        {
            return new GeometryPoint((p1.X + p2.X) / 2.0, (p1.Y + p2.Y) / 2.0);
        }

        double GetDistanceBetweenTwoPoints(GeometryPoint p1, GeometryPoint p2)
        {
            return Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
        }

        /// <summary>
        /// True only when every point's downstream trace passes the inlet; an empty list gives
        /// true.
        /// </summary>
        bool CheckIfAllPointsInCatchment(GeometryPoint inletPoint, IList<GeometryPoint> pointList, double minimumLowPointDepth)
        {
            for (int i = 0; i < pointList.Count; i++)
            {
                GeometryPoint point = pointList[i];
                if (!m_dtm.CheckIfDownstreamTracePassInlet(inletPoint, point, minimumLowPointDepth))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Outer side test: true as soon as any point offset by overlapTolerance to the right of
        /// the heading, at heading minus pi/2, is inside; an empty list gives false.
        /// </summary>
        bool CheckIfMiddlePointsPerpendicularExtendedInCatchment(GeometryPoint inletPoint, IList<GeometryPoint> pointList, 
            double minimumLowPointDepth, double boundaryLineAngle, double overlapTolerance)
        {
            double angle1 = boundaryLineAngle - Math.PI / 2.0;

            for (int i = 0; i < pointList.Count; i++)
            {
                GeometryPoint point = pointList[i];
                double x1 = point.X + overlapTolerance * Math.Cos(angle1);
                double y1 = point.Y + overlapTolerance * Math.Sin(angle1);

                GeometryPoint middlePoint = new GeometryPoint(x1, y1);
                if (m_dtm.CheckIfDownstreamTracePassInlet(inletPoint, middlePoint, minimumLowPointDepth))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Inner side test: false as soon as any point offset to the left of the heading, at
        /// heading plus pi/2, is outside; an empty list gives true.
        /// </summary>
        bool CheckIfAllInnerMiddlePointsPerpendicularInCatchment(GeometryPoint inletPoint, IList<GeometryPoint> pointList,
            double minimumLowPointDepth, double boundaryLineAngle, double overlapTolerance)
        {
            double angle2 = boundaryLineAngle + Math.PI / 2.0;

            for (int i = 0; i < pointList.Count; i++)
            {
                GeometryPoint point = pointList[i];
                double x2 = point.X + overlapTolerance * Math.Cos(angle2);
                double y2 = point.Y + overlapTolerance * Math.Sin(angle2);

                GeometryPoint middlePoint = new GeometryPoint(x2, y2);
                if (!m_dtm.CheckIfDownstreamTracePassInlet(inletPoint, middlePoint, minimumLowPointDepth))
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Single-point form of the inner test; FindOnePoint calls it at shrinking distances to
        /// judge how much inside ground lies to the left.
        /// </summary>
        bool CheckIfInnerPointPerpendicularInCatchment(GeometryPoint inletPoint, GeometryPoint point,
            double minimumLowPointDepth, double boundaryLineAngle, double distance)
        {
            double angle2 = boundaryLineAngle + Math.PI / 2.0;

            double x2 = point.X + distance * Math.Cos(angle2);
            double y2 = point.Y + distance * Math.Sin(angle2);

            GeometryPoint middlePoint = new GeometryPoint(x2, y2);
            if (!m_dtm.CheckIfDownstreamTracePassInlet(inletPoint, middlePoint, minimumLowPointDepth))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Single-point form of the outer test, paired with the inner test to confirm that a
        /// triangle vertex lies on the boundary.
        /// </summary>
        bool CheckIfOuterPointPerpendicularInCatchment(GeometryPoint inletPoint, GeometryPoint point,
            double minimumLowPointDepth, double boundaryLineAngle, double distance)
        {
            double angle1 = boundaryLineAngle - Math.PI / 2.0;

            double x1 = point.X + distance * Math.Cos(angle1);
            double y1 = point.Y + distance * Math.Sin(angle1);

            GeometryPoint middlePoint = new GeometryPoint(x1, y1);
            if (!m_dtm.CheckIfDownstreamTracePassInlet(inletPoint, middlePoint, minimumLowPointDepth))
            {
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Copies the delineation settings into the fields for this run; the caller applies the
        /// step and angle caps afterwards.
        /// </summary>
        void ReadCatchmentDelineationSettingData(DTMSettingElement originalDtm, CatchmentDelineationSetting cds)
        {
            m_step = cds.SearchStep;
            m_angleStep = cds.AngleStep;
            m_smallDistance = cds.DistanceBetween2PointsToStopSearch;
            m_minimumDepth = cds.MinimumLowPointDepthForDownstreamTrace;

            // Outside test runs, when the original model is given and the client and model type
            // pass the check below, the minimum depth is multiplied by the client's scale factor,
            // e.g. 0.1 with a factor of 2 becomes 0.2.
            if (!TestUnitPermission.IsTestUnitRunning() && originalDtm != null)
            {
                TRexCoreClient tRexClient = new Syrofen.TerrainExtractor.Support.TRexCoreClient();
                tRexClient.ApplicationModel = originalDtm.ApplicationModel;
                if (!TestUnitPermission.IsTestUnitRunning() && tRexClient.IsAtLeastMicrostationSS3
                    && originalDtm.DTMType == (int)Syrofen.TerrainExtractor.Data.Store.DemTypes.BentleyDGN)
                {
                    m_minimumDepth *= tRexClient.GetDGNScaleFactor();
                }
            }            

            m_bendAngleToReduceStep = cds.BendAngleToReduceStep;

            m_maxPerpendicularDistance = cds.MaxPerpendicularDistanceInSimplifyBoundary;

            m_runSimplifyingCatchmentLine = cds.RunSimplifyBoundary;

            m_catchmentOverlapTolerance = cds.GapToleranceBetweenCatchments;

        }

        #endregion
    }
}
