/*
 * Computes a composite roughness for a cross-section by weighting each wetted segment's roughness,
 * raised to the 1.5 power, by its wetted perimeter, then taking the 2/3 power of that mean. The
 * segments come from the base class's cut at the surface elevation. In an open channel, a
 * submerged first or last segment briefly gains a point at the surface, so the vertical edge at
 * that end of the section counts as wetted. Hortons.Instance holds the single object.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public sealed class Hortons : WeightedRoughnessMethodBase
	{
		#region Constructors

			/// <summary>
			/// Prevents a default instance of the <see cref="Hortons"/> class from being created.
			/// </summary>
			private Hortons() {}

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

                // A surface at or below the lowest bed point wets nothing, so the smallest
                // coefficient stands in for the result.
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
                double wettedPerimeter = 0;
                double numerator = 0;
                double denominator = 0;

                for (int i = 0; i < szcollect.Count; i++)
                {
                    Segment segment = ((Segment) szcollect[i]);

                    //Insert check for Open or Closed Channel
                    if (i == 0 && segment.Elevations[0] < surfaceElevation && IsOpenChannel(stations, elevations))
                    {
                        // The first segment begins below the surface only when the transect's
                        // first point is submerged. A temporary point at the same station and at
                        // surface height adds the vertical edge from the bed up to the surface to
                        // the perimeter. It is removed right after, so the segment's points are
                        // left as they were.
                        segment.InsertPoint(0, segment.Stations[0], surfaceElevation);
                        wettedPerimeter = segment.CalculateSegmentWettedPerimeter(surfaceElevation);
                        segment.RemovePoint(0);
                    }
                    else if (i == szcollect.Count - 1 && segment.Elevations[segment.Elevations.Count - 1] < surfaceElevation && IsOpenChannel(stations, elevations))
                    {
                        // The same applies at the right end. The temporary point is appended and
                        // then removed at PointCount - 1, which is its index after AddPoint.
                        segment.AddPoint(segment.Stations[segment.Stations.Count - 1], surfaceElevation);
                        wettedPerimeter = segment.CalculateSegmentWettedPerimeter(surfaceElevation);
                        segment.RemovePoint(segment.PointCount -1);
                    }
                    else
                    {
                       wettedPerimeter = segment.CalculateSegmentWettedPerimeter(surfaceElevation);
                    }

                    // Example: perimeters 10 and 10 with roughness 0.02 and 0.04 add 10 * 0.00283
                    // + 10 * 0.008 = 0.1083 to the numerator.
                    numerator += wettedPerimeter * Math.Pow(((Segment)szcollect[i]).Roughness, 1.5);
                    
                    denominator += wettedPerimeter;                           
                }
                           
                // 0.1083 / 20 = 0.00541, and its 1/1.5 power is about 0.0308. With no segments,
                // both sums are 0 and the result is NaN.
                return Math.Pow(numerator / denominator, 1 / 1.5);                    
			}
		#endregion
		#region Properties
		
			/// <summary>
			/// Gets the instance.
			/// </summary>
			/// <value>The instance.</value>
			public static Hortons Instance
			{
				get { return m_instance; }
			}
		#endregion

		#region Data Members
		
			/// <summary>
			/// The m_instance
			/// </summary>
			private static Hortons m_instance = new Hortons();

		#endregion

	}
}
