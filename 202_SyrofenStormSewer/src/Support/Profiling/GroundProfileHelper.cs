/*
 * Builds a profile's ground line as arrays of point runs, one polyline per run, and reports the
 * lowest and highest elevation found. When a user ground elevation curve with at least two points
 * is selected, each curve segment is clipped to the station range spanned by the first and last
 * valid elements. In that mode a new run starts wherever the curve re-enters after leaving that
 * range. Otherwise ground comes from the elements themselves: links give their interpolated points
 * and nodes a level segment across their width, all in one run sorted by station. The helper holds
 * only its options object, which Clone copies through the options' own Clone.
 */
using System;
using System.Collections.Generic;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods.Interpolation;

namespace Syrofen.StormSewer.Support.Profiling
{
    public class GroundProfileHelper : ICloneable
    {
        private IGroundProfileOptions m_groundProfileOptions;

        public GroundProfileHelper(IGroundProfileOptions groundProfileOptions)
        {
            m_groundProfileOptions = groundProfileOptions;
        }

        public IGroundProfileOptions GroundProfileOptions
        {
            get { return m_groundProfileOptions; }
        }

        #region Get Ground Profile Points Methods

        /// <summary>
        /// Returns an empty outer array when the profile has no valid elements, and also when the
        /// curve mode is selected but the curve has fewer than two points. In both cases minY and
        /// maxY stay 0.
        /// </summary>
        public GeometryPoint[][] GetGroundProfilePoints(EngineeringProfileBuilder profileBuilder,
                                                        out double minY,
                                                        out double maxY)
        {
            minY = 0;
            maxY = 0;

            HmIDCollection validIDs = profileBuilder.ValidElementIDs;

            if (validIDs.Count == 0)
            {
                return new GeometryPoint[0][];
            }

            List<List<GeometryPoint>> resultCollection = new List<List<GeometryPoint>>();

            if (GroundProfileOptions.ElevationDataType == ElevationDataType.GroundElevationDepthCurve)
            {
                if (GroundProfileOptions.GroundElevationCurve.Count >= 2)
                {
                    // Clipping range runs from the start station of the first valid element to the
                    // end station of the last one, so the curve is shown only beneath the profiled
                    // elements.
                    double calcPointsExtentLeftStation =
                        profileBuilder.GetValue(ProfileFieldType.FromStationAlongProfileAnyNodeType,
                                                validIDs[0]);

                    double calcPointsExtentRightStation =
                        profileBuilder.GetValue(ProfileFieldType.ToStationAlongProfileAnyNodeType,
                                                validIDs[validIDs.Count - 1]);

                    double[] stationData = new double[GroundProfileOptions.GroundElevationCurve.Count];
                    double[] elevationData = new double[GroundProfileOptions.GroundElevationCurve.Count];

                    for (int index = 0; index < GroundProfileOptions.GroundElevationCurve.Count; index++)
                    {
                        stationData[index] = GroundProfileOptions.GroundElevationCurve.StationAt(index);
                        elevationData[index] = GroundProfileOptions.GroundElevationCurve.ElevationAt(index);
                    }

                    // minY and maxY start at the extreme doubles so the first kept point sets
                    // both; if no segment falls inside the range, they are returned as
                    // Double.MaxValue and Double.MinValue. previousClipResult starts as
                    // TotallyClipped so the first visible segment opens a run.
                    minY = Double.MaxValue;
                    maxY = Double.MinValue;
                    ClipResult previousClipResult = ClipResult.TotallyClipped;

                    for(int index = 1; index < stationData.Length; index++)
                    {
                        GeometryPoint clippedPoint1, clippedPoint2;

                        ClipResult clipResult = ClipLine(new GeometryPoint(stationData[index - 1], elevationData[index - 1]),
                                                         new GeometryPoint(stationData[index], elevationData[index]),
                                                         calcPointsExtentLeftStation,
                                                         calcPointsExtentRightStation,
                                                         out clippedPoint1, 
                                                         out clippedPoint2 );

                        if (clipResult != ClipResult.TotallyClipped)
                        {
                            // A new run starts when the previous segment was not drawn or was cut
                            // at its second point, meaning the curve had left the range. Otherwise
                            // the current segment starts at the previous one's unclipped end,
                            // already in the run, so only clippedPoint2 is appended. Example:
                            // curve stations 0, 50, 100, 150 with range 20 to 120 give
                            // ClippedPoint1, NotClipped, ClippedPoint2, producing one run at
                            // stations 20, 50, 100 and 120.
                            if (previousClipResult == ClipResult.TotallyClipped ||
                                previousClipResult == ClipResult.ClippedPoint2 ||
                                previousClipResult == ClipResult.ClippedPoint1AndPoint2)
                            {
                                resultCollection.Add(new List<GeometryPoint>());
                                resultCollection[resultCollection.Count - 1].Add(clippedPoint1);
                                minY = Math.Min(minY, clippedPoint1.Y); 
                                maxY = Math.Max(maxY, clippedPoint1.Y); 
                            }

                            resultCollection[resultCollection.Count - 1].Add(clippedPoint2); 
                            minY = Math.Min(minY, clippedPoint2.Y); 
                            maxY = Math.Max(maxY, clippedPoint2.Y);
                        }

                        previousClipResult = clipResult;
                    }
                }
            }
            else
            {
                // minY and maxY start as NaN and hasGround marks the first value seen, so a
                // profile with no ground value returns NaN for both. All points go into a single
                // run.
                bool hasGround = false;
                minY = Double.NaN;
                maxY = Double.NaN;
                resultCollection.Add(new List<GeometryPoint>());

                for(int index = 0; index < validIDs.Count; index++)
                {
                    int id = validIDs[index];

                    // Links supply a ready collection of interpolated ground points, which is
                    // added as given.
                    if (profileBuilder.IsLinkType(id))
                    {
                        GeometryPointCollection profilePoints =
                            profileBuilder.GetValues(ProfileFieldType.NodeGroundElevationInterpolated,
                                                     id, 0);

                        foreach (GeometryPoint point in profilePoints)
                        {
                            resultCollection[0].Add(point);

                            if (!hasGround)
                            {
                                minY = point.Y;
                                maxY = point.Y;
                                hasGround = true;
                            }
                            else
                            {
                                minY = Math.Min(minY, point.Y);
                                maxY = Math.Max(maxY, point.Y);
                            }
                        }
                    }
                    else
                    {
                        double nodeFromStation = profileBuilder.GetValue(ProfileFieldType.FromStationAlongProfileAnyNodeType, id);
                        double nodeToStation = profileBuilder.GetValue(ProfileFieldType.ToStationAlongProfileAnyNodeType, id);
                        double nodeGroundElevation = profileBuilder.GetValue(ProfileFieldType.NodeGroundElevationInterpolated, id);

                        // Nodes with a NaN ground elevation are skipped. Other nodes add two
                        // points at the same elevation, one at each end station, so the node shows
                        // as a level step.
                        if (!Double.IsNaN(nodeGroundElevation))
                        {
                            resultCollection[0].Add(new GeometryPoint(nodeFromStation, nodeGroundElevation));
                            resultCollection[0].Add(new GeometryPoint(nodeToStation, nodeGroundElevation));

                            if (!hasGround)
                            {
                                minY = nodeGroundElevation;
                                maxY = nodeGroundElevation;
                                hasGround = true;
                            }
                            else
                            {
                                minY = Math.Min(minY, nodeGroundElevation);
                                maxY = Math.Max(maxY, nodeGroundElevation);
                            }
                        }
                    }
                }

                // Sorting by station merges link and node points into one left-to-right line.
                // List.Sort is not stable, so points sharing a station may end up in any order
                // among themselves.
                resultCollection[0].Sort(
                    delegate(GeometryPoint point1, GeometryPoint point2)
                    {
                            if (point1.X < point2.X)
                            {
                                return -1;
                            }
                            else if (point1.X > point2.X)
                            {
                                return 1;
                            }
                            else
                            {
                                return 0;
                            }
                    });

            }

            // One array per run, in the order the runs were opened.
            GeometryPoint[][] returnValue = new GeometryPoint[resultCollection.Count][];

            for (int index = 0; index < resultCollection.Count; index++)
            {
                returnValue[index] = resultCollection[index].ToArray();
            }

            return returnValue;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// The copy wraps the object returned by the options' Clone rather than sharing this
        /// instance's options reference.
        /// </summary>
        public object Clone()
        {
            GroundProfileHelper profileHelper =
                new GroundProfileHelper((IGroundProfileOptions)m_groundProfileOptions.Clone());

            return profileHelper;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Tells which ends of a segment ClipLine moved to an extent, named in the caller's
        /// point1/point2 order. TotallyClipped means no part lies strictly inside the range.
        /// </summary>
        private enum ClipResult
        {
            TotallyClipped,
            ClippedPoint1,
            ClippedPoint2,
            ClippedPoint1AndPoint2,
            NotClipped
        }

        /// <summary>
        /// Orders the segment by station, cuts it to the range by linear interpolation, then maps
        /// the result back to the caller's point order. The out points are set to the original
        /// endpoints before any check, so they hold valid values even when the result is
        /// TotallyClipped.
        /// </summary>
        private ClipResult ClipLine(GeometryPoint point1,
                                    GeometryPoint point2,
                                    double leftExtent,
                                    double rightExtent,
                                    out GeometryPoint clippedPoint1,
                                    out GeometryPoint clippedPoint2)
        {
            bool isLeftToRight = point1.X <= point2.X;

            GeometryPoint leftPoint = isLeftToRight ? point1 : point2;
            GeometryPoint rightPoint = isLeftToRight ? point2 : point1;

            clippedPoint1 = leftPoint;
            clippedPoint2 = rightPoint;

            // Totally off to the left or right.
            if (rightPoint.X <= leftExtent || leftPoint.X >= rightExtent)
            {
                // A segment that only touches an extent, ending exactly at leftExtent or starting
                // exactly at rightExtent, is also reported as outside.
                return ClipResult.TotallyClipped;
            }

            bool clippedLeftPoint = false;
            bool clippedRightPoint = false;

            // Start point left is beyond the profile left extent
            if (leftPoint.X < leftExtent)
            {
                // Reaching this point means rightPoint.X > leftExtent > leftPoint.X, so the two
                // interpolation stations always differ. For example, (0, 10) to (50, 20) cut at
                // leftExtent 20 gives y = 14.
                double yValue = leftPoint.Y;
                double slope = 0;

                Interpolator.Linear(new double[] { leftPoint.X, rightPoint.X }, 
                                      new double[] { leftPoint.Y, rightPoint.Y }, 
                                      leftExtent, 
                                      ref yValue, 
                                      ref slope);

                clippedPoint1.X = leftExtent;
                clippedPoint1.Y = yValue;
                clippedLeftPoint = true;
            }

            // End point right is beyond the profile right extent
            if (rightPoint.X > rightExtent)
            {
                // Same interpolation at rightExtent; for example, (100, 30) to (150, 40) cut at
                // 120 gives y = 34.
                double yValue = rightPoint.Y;
                double slope = 0;

                Interpolator.Linear(new double[] { leftPoint.X, rightPoint.X },
                                      new double[] { leftPoint.Y, rightPoint.Y }, 
                                      rightExtent, 
                                      ref yValue, 
                                      ref slope);
                
                clippedPoint2.X = rightExtent;
                clippedPoint2.Y = yValue;
                clippedRightPoint = true;
            }

            // For a segment given right to left, the points and flags are exchanged so the results
            // refer to the caller's point1 and point2. This lets GetGroundProfilePoints chain runs
            // in curve order.
            if (!isLeftToRight)
            {
                GeometryPoint temp = clippedPoint1;
                clippedPoint1 = clippedPoint2;
                clippedPoint2 = temp;

                bool tempClipResult = clippedLeftPoint;
                clippedLeftPoint = clippedRightPoint;
                clippedRightPoint = tempClipResult;
            }

            if(clippedLeftPoint && clippedRightPoint)
            {
                return ClipResult.ClippedPoint1AndPoint2;
            }
            else if (clippedLeftPoint)
            {
                return ClipResult.ClippedPoint1;
            }
            else if (clippedRightPoint)
            {
                return ClipResult.ClippedPoint2;
            }
            else
            {
                return ClipResult.NotClipped;
            }
        }
        #endregion
    }
}
