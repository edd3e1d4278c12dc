/*
 * Computes a composite roughness with the Lotter hydraulic-radius weighting, after first merging
 * adjacent wetted segments that fail two slope tests. SolveForWeightedRoughness cuts the section
 * once at the surface. On each pass it copies the cut list, lets the base Transform merge segments
 * (merged pairs take a Horton-weighted roughness), and evaluates LotterRoughnessWithoutTranform on
 * the result. Each later pass loosens the thresholds, and the loop stops when the result reaches
 * the largest zone roughness or the thresholds cross.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public sealed class ImprovedLotters : WeightedRoughnessMethodBase
    {
        #region Constructors

            /// <summary>
            /// Prevents a default instance of the <see cref="ImprovedLotters"/> class from being created.
            /// </summary>
            private ImprovedLotters() {  }
        #endregion

        #region IWeightedRoughnessMethod Members

            /// <summary>
            /// Solves for weighted roughness.
            /// </summary>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <param name="roughnessCoefficients">The roughness coefficients.</param>
            /// <param name="stations">The stations.</param>
            /// <param name="elevations">The elevations.</param>
            /// <param name="startingStations">The starting stations.</param>
            /// <param name="endingStations">The ending stations.</param>
            /// <returns></returns>
            /// <exception cref="ArgumentException">Irregular Section undefined</exception>
            public override double SolveForWeightedRoughness(double surfaceElevation,
                                                        DoubleCollection roughnessCoefficients,
                                                        DoubleCollection stations,
                                                        DoubleCollection elevations,
                                                        DoubleCollection startingStations,
                                                        DoubleCollection endingStations)
            {
                ValidateInput(stations, elevations, roughnessCoefficients );

                // Each pass after the first multiplies the first value by 0.95 and the second by
                // 1.05. Starting from 0.5 and 0.005, the first falls below the second after 47
                // adjustments, so the loop runs at most 48 passes.
                double flatCriteria = .5;        
                double steepCriteria = .005;     
                double roughness = 0;
                ArrayList returnCollection = new ArrayList();
                DoubleCollection elevationRange = CalculateElevationRange(elevations);
                double minRoughness = roughnessCoefficients[0];

                // A dry section, with the surface at or below the lowest bed point, returns the
                // smallest coefficient without cutting or merging.
                if (surfaceElevation <= elevationRange[0])
                {
                    //Find min roughness
                    for(int i = 0; i < roughnessCoefficients.Count; i++)
                    {
                        if (roughnessCoefficients[i] < minRoughness)
                        {
                            minRoughness = roughnessCoefficients[i];
                        }
                    }
                    return minRoughness;
                }

                // The largest coefficient is the loop's target. Passes continue only while the
                // computed roughness stays below it.
                double maxRoughness = roughnessCoefficients[0];
                for(int i = 1; i < roughnessCoefficients.Count; i++)
                {
                    if (maxRoughness < roughnessCoefficients[i])
                    {
                        maxRoughness = roughnessCoefficients[i];
                    }
                }
            
                ArrayList cutSegmentCollection = CutSectionBelowSurfaceElevation(stations, elevations, startingStations, endingStations, roughnessCoefficients, surfaceElevation);
                // Transform removes merged entries from the list it is given, so each pass works
                // on a new copy of the list produced by the single cut.
                returnCollection = (ArrayList) cutSegmentCollection.Clone();

                int count = 0;
                while (roughness < maxRoughness && flatCriteria > steepCriteria)
                {
                    if (count > 0)
                    {
                        flatCriteria = flatCriteria - (0.05 * flatCriteria);
                        steepCriteria = steepCriteria + (0.05 * steepCriteria);
                        returnCollection = (ArrayList) cutSegmentCollection.Clone();
                    }
                    count++;
                    // The return value is not needed, because Transform changes returnCollection
                    // in place and returns that same list.
                    Transform(returnCollection, surfaceElevation, flatCriteria, steepCriteria);
                    roughness = LotterRoughnessWithoutTranform(surfaceElevation, returnCollection, stations, elevations);
                }
                // The last computed value is returned whether the loop stopped on the roughness
                // target or on the crossed thresholds.
                return roughness;
            }

        #endregion

        #region Private Methods
            /// <summary>
            /// Lotters the with IIL.
            /// </summary>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <param name="segmentCollection">The segment collection.</param>
            /// <returns></returns>
            private double LotterRoughnessWithoutTranform(double surfaceElevation, ArrayList segmentCollection, DoubleCollection stations, DoubleCollection elevations)
            {
                // Result is P * R^(5/3) / sum(Pi * Ri^(5/3) / ni), where R is flow area over
                // wetted perimeter for the whole section and Ri is the same ratio for each
                // segment. The exponent 1 / .6 equals 5/3.
                double num = 0;
                double velocity = 0;
                double wettedPerimeter = 0;
                double flowArea = 0;
                double totalFlowArea = 0;
                double totalWettedPerimeter = 0;

                for (int i = 0; i < segmentCollection.Count; i++)
                {
                    //Insert check for Open or Closed Channel
                    Segment segment = ((Segment) segmentCollection[i]);

                    // A submerged open end briefly gains a point at surface height so the vertical
                    // edge counts in the perimeter. The point is removed again at once.
                    if (i == 0 && segment.Elevations[0] < surfaceElevation && IsOpenChannel(stations, elevations))
                    {
                        segment.InsertPoint(0, segment.Stations[0], surfaceElevation);
                        wettedPerimeter = segment.CalculateSegmentWettedPerimeter(surfaceElevation);
                        segment.RemovePoint(0);
                    }
                    else if (i == segmentCollection.Count - 1 && segment.Elevations[segment.Elevations.Count - 1] < surfaceElevation && IsOpenChannel(stations, elevations))
                    {
                        segment.AddPoint(segment.Stations[segment.Stations.Count - 1], surfaceElevation);
                        wettedPerimeter = segment.CalculateSegmentWettedPerimeter(surfaceElevation);
                        segment.RemovePoint(segment.PointCount -1);
                    }
                    else
                    {
                       wettedPerimeter = segment.CalculateSegmentWettedPerimeter(surfaceElevation);
                    }

                    flowArea = segment.CalculateSegmentFlowArea(surfaceElevation);
                    // A segment with zero wetted perimeter is skipped entirely. It adds neither
                    // area nor perimeter, and its radius A/P is never divided out.
                    if (wettedPerimeter != 0)
                    {
                        // velocity holds the segment's hydraulic radius, area divided by wetted
                        // perimeter.
                        velocity = flowArea / wettedPerimeter;
                        totalFlowArea += flowArea;
                        totalWettedPerimeter += wettedPerimeter;
                        num += wettedPerimeter * Math.Pow(velocity, (1.0 / .6)) / ((Segment)segmentCollection[i]).Roughness;
                    }
                }

                // If every segment was skipped, the totals and num are all zero and the double
                // arithmetic gives NaN.
                return totalWettedPerimeter * Math.Pow(totalFlowArea / totalWettedPerimeter, 1 / .6) / num;
            }

        #endregion
        #region Properties

            /// <summary>
            /// Gets the instance.
            /// </summary>
            /// <value>The instance.</value>
            public static ImprovedLotters Instance
            {
                get { return m_instance; }
            }
        #endregion

        #region Data Members

            /// <summary>
            /// The m_instance
            /// </summary>
            private static ImprovedLotters m_instance = new ImprovedLotters();
        #endregion

    }
}
