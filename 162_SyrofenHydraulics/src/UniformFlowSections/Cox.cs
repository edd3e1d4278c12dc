/*
 * Computes one composite roughness coefficient for a cross-section by weighting each wetted
 * segment's roughness by that segment's flow area. The base class cuts the station/elevation
 * transect at the surface elevation into submerged segments, each tagged with the roughness of its
 * zone. This class then sums area times roughness and divides by the total area. Cox.Instance
 * returns the single object created by the static field, and that object keeps no state between
 * calls.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	public sealed class Cox : WeightedRoughnessMethodBase
	{
		#region Constructors

			/// <summary>
			/// Prevents a default instance of the <see cref="Cox"/> class from being created.
			/// </summary>
			private Cox() {}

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
            public override double SolveForWeightedRoughness(double surfaceElevation,
                                        DoubleCollection roughnessCoefficients,
                                        DoubleCollection stations,
                                        DoubleCollection elevations,
                                        DoubleCollection startingStations,
                                        DoubleCollection endingStations)
            {
                ValidateInput( stations, elevations, roughnessCoefficients );

                DoubleCollection elevationRange = CalculateElevationRange(elevations);
                double minRoughness = roughnessCoefficients[0];

                // Index 0 of the range is the lowest bed point. A surface at or below it wets
                // nothing, so the smallest coefficient is returned instead: {0.035, 0.02, 0.05}
                // gives 0.02.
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

                double num1 = 0;
                double flowArea = 0;
                double num2 = 0;
                // Each returned segment is the part of one roughness zone lying below the surface,
                // with its crossing points placed exactly at the surface elevation.
                ArrayList szcollect = CutSectionBelowSurfaceElevation(stations, elevations, startingStations, endingStations, roughnessCoefficients, surfaceElevation);
                
                for (int i = 0; i < szcollect.Count; i++)
                {
                    Segment segment = ((Segment) szcollect[i]);
                    // flowArea is recomputed for each segment; only the running sums carry over
                    // from one iteration to the next.
                    flowArea = segment.CalculateSegmentFlowArea(surfaceElevation);
                    
                    // Example: areas 30 and 10 with roughness 0.03 and 0.06 add 0.9 + 0.6 to num1
                    // and 40 to num2, giving 0.0375.
                    num1 += flowArea * segment.Roughness;
                    num2 += flowArea;
                   
                }
                      
                // If the cut produced no segments, or all areas are zero, both sums stay 0 and the
                // double division yields NaN rather than an exception.
                return num1 / num2;
                    
			}
        #endregion
        #region Properties

            /// <summary>
            /// Gets the instance.
            /// </summary>
            /// <value>The instance.</value>
            public static Cox Instance
            {
                get { return m_instance; }
            }
        #endregion

        #region Data Members

            /// <summary>
            /// The m_instance
            /// </summary>
            private static Cox m_instance = new Cox();

        #endregion

	}
}
