/*
 * Computes a composite roughness for a cross-section with the Lotter weighting. The section's
 * total wetted perimeter times its hydraulic radius to the 5/3 power is divided by the sum, over
 * wetted segments, of each segment's perimeter times its radius to the 5/3 power over its
 * roughness. Segments come from the base class's cut at the surface elevation, with the same
 * open-channel end-wall handling used by the Horton and Pavlovskii classes. Lotters.Instance holds
 * the single object.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	public sealed class Lotters : WeightedRoughnessMethodBase
	{
		#region Constructors

            /// <summary>
            /// Prevents a default instance of the <see cref="Lotters"/> class from being created.
            /// </summary>
			private Lotters() {}

		#endregion

        #region IWeightedRoughnessMethod Members

            /// <summary>
            /// Solves for weighted roughness.
            /// </summary>
            /// <param name="roughnessCoefficients">The roughness coefficients.</param>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <param name="stations">The stations.</param>
            /// <param name="elevations">The elevations.</param>
            /// <param name="startingStations">The starting stations.</param>
            /// <param name="endingStations">The ending stations.</param>
            /// <returns></returns>
            public override double SolveForWeightedRoughness(double surfaceElevation,
                                                            DoubleCollection roughnessCoefficients,
                                                            DoubleCollection stations,
                                                            DoubleCollection elevations,
                                                            DoubleCollection startingStations,
                                                            DoubleCollection endingStations)
            {
                ValidateInput( stations, elevations, roughnessCoefficients );
                double num = 0;
                double velocity = 0;
                double wettedPerimeter = 0;
                double flowArea = 0;
                double totalFlowArea = 0;
                double totalWettedPerimeter = 0;
                Segment segment;
                DoubleCollection elevationRange = CalculateElevationRange(elevations);
                double minRoughness = roughnessCoefficients[0];

                // A surface at or below the lowest bed point wets nothing, so the smallest
                // coefficient is returned.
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
                
                ArrayList szcollect = CutSectionBelowSurfaceElevation(stations, elevations, startingStations, endingStations, roughnessCoefficients, surfaceElevation);

                for (int i = 0; i < szcollect.Count; i++)
                {
                    //Insert check for Open or Closed Channel
                    segment = ((Segment) szcollect[i]);

                    if (i == 0 && segment.Elevations[0] < surfaceElevation && IsOpenChannel(stations, elevations))
                    {
                        // When the transect's first point is under water in an open channel, a
                        // temporary point at surface height adds the vertical left edge to the
                        // perimeter. The point is removed right after the calculation.
                        segment.InsertPoint(0, segment.Stations[0], surfaceElevation);
                        wettedPerimeter = segment.CalculateSegmentWettedPerimeter(surfaceElevation);
                        segment.RemovePoint(0);
                    }
                    else if (i == szcollect.Count - 1 && segment.Elevations[segment.Elevations.Count - 1] < surfaceElevation && IsOpenChannel(stations, elevations))
                    {
                        // Mirror case for a submerged right end. The appended point sits at index
                        // PointCount - 1 and is removed there.
                        segment.AddPoint(segment.Stations[segment.Stations.Count - 1], surfaceElevation);
                        wettedPerimeter = segment.CalculateSegmentWettedPerimeter(surfaceElevation);
                        segment.RemovePoint(segment.PointCount -1);
                    }
                    else
                    {
                       wettedPerimeter = segment.CalculateSegmentWettedPerimeter(surfaceElevation);
                    }   
                    
                    flowArea = segment.CalculateSegmentFlowArea(surfaceElevation);
                    // Segments with zero wetted perimeter contribute nothing to either total,
                    // which also keeps A/P from dividing by zero.
                    if (wettedPerimeter != 0)
                    {
                        // velocity holds the hydraulic radius A/P of the segment.
                        velocity = flowArea / wettedPerimeter;
                        totalFlowArea += flowArea;
                        totalWettedPerimeter += wettedPerimeter;
                        // 1.0 / .6 is the exponent 5/3. Each segment adds Pi * Ri^(5/3) / ni.
                        num += wettedPerimeter * Math.Pow(velocity, (1.0 / .6)) / ((Segment)szcollect[i]).Roughness;
                    }
                }
                
                // Example: segments (P 10, A 10, n 0.03) and (P 10, A 20, n 0.05) give num = 333.3
                // + 10 * 3.175 / 0.05 = 968.3. The totals are P 20 and A 30, so R = 1.5 and the
                // result is 20 * 1.966 / 968.3, about 0.0406.
                return totalWettedPerimeter * Math.Pow(totalFlowArea / totalWettedPerimeter, 1 / .6) / num;
            }

        #endregion
        #region Properties

            /// <summary>
            /// Gets the instance.
            /// </summary>
            /// <value>The instance.</value>
            public static Lotters Instance
            {
                get { return m_instance; }
            }
        #endregion

        #region Data Members

            /// <summary>
            /// The m_instance
            /// </summary>
            private static Lotters m_instance = new Lotters();

        #endregion
	}
}
