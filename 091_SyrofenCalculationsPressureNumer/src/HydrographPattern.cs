/*
 * Turns a list of (time in seconds, flow) points into flow multipliers sampled at every hydraulic
 * time step. AddPoint marks the pattern stale, and ComputeEpanetPattern must run before
 * GetEpanetPatternPoints, which otherwise throws. The compute pass sorts by time, pads the ends to
 * cover zero through the simulation duration, appends a point that returns to the first flow,
 * inserts an interpolated point at each step time, and drops points off the step grid or before
 * zero. Each resulting flow is then divided by the largest flow.
 */
using System;
using System.Collections;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public class HydrographPattern
	{
		private int m_simulationDuration;
		private int m_hydraulicTimeStep;
		private ArrayList m_hydrographPatternPoints;
		private bool m_computed;

		public HydrographPattern(int simulationDuration, int hydraulicTimeStep)
		{
			m_simulationDuration = simulationDuration;
			m_hydraulicTimeStep = hydraulicTimeStep;
			m_hydrographPatternPoints = new ArrayList();
			m_computed = false;
		}

		public void AddPoint(int timeInSeconds, double flowInCFS)
		{
			HydrographPatternPoint point = null;

			m_computed = false;

			point = new HydrographPatternPoint(timeInSeconds, flowInCFS);

			m_hydrographPatternPoints.Add(point);
		}

		public void ComputeEpanetPattern()
		{
			if ( m_hydrographPatternPoints.Count == 0)
			{
				return;
			}

			Sort();
			AdjustPatternRange();
			EnsureRepeatingPattern();
			EnsurePointsAtEveryHydraulicTimeStep();
			RemoveIntermediatePoints();
			RemoveTimesBeforeZero();
			m_computed = true;
		}

		/// <summary>
		/// Returns the largest flow among the points, or double.MinValue when there are none;
		/// GetEpanetPatternPoints divides by this value.
		/// </summary>
		public double GetBaseFlow()
		{
			double baseFlow = double.MinValue;

			for (int index = 0; index < m_hydrographPatternPoints.Count; ++index )
			{
				HydrographPatternPoint hydrographPatternPoint = (HydrographPatternPoint)m_hydrographPatternPoints[ index ];

				if ( hydrographPatternPoint.Flow > baseFlow )
				{
					baseFlow = hydrographPatternPoint.Flow;
				}
			}

			return baseFlow;
		}

		public PatternPoint[] GetEpanetPatternPoints()
		{
			if (!m_computed)
			{
				throw new Exception("Must compute the pattern before attempting to get its points.");
			}

			double baseFlow = GetBaseFlow();

			// A non-positive peak, including the empty case, gives null rather than a division by
			// zero or sign-flipped multipliers.
			if ( baseFlow <= 0 )
			{
				return null;
			}

			PatternPoint[] patternPoints = new PatternPoint[m_hydrographPatternPoints.Count];

			HydrographPatternPoint hydrographPatternPoint = null;

			for (int index = 0; index < m_hydrographPatternPoints.Count; ++index )
			{
				hydrographPatternPoint = (HydrographPatternPoint)m_hydrographPatternPoints[ index ];

				// e.g. flows 2, 5 and 10 become multipliers 0.2, 0.5 and 1.
				patternPoints[ index ] = new PatternPoint( hydrographPatternPoint.Time, hydrographPatternPoint.Flow / baseFlow );
			}

			return patternPoints;
		}

		private void Sort()
		{
			m_hydrographPatternPoints.Sort(new HydrographPatternPointComparer());
		}

		private void AdjustPatternRange()
		{
			HydrographPatternPoint hydrographPatternPoint = null;

			hydrographPatternPoint = (HydrographPatternPoint)m_hydrographPatternPoints[0];

			// Copies the first flow back to time zero and the last flow forward to the simulation
			// duration; points outside that range are kept at this stage.
			if (hydrographPatternPoint.Time > 0)
			{
				m_hydrographPatternPoints.Insert( 0, new HydrographPatternPoint(0, hydrographPatternPoint.Flow) );
			}

			hydrographPatternPoint = (HydrographPatternPoint)m_hydrographPatternPoints[m_hydrographPatternPoints.Count - 1];

			if (hydrographPatternPoint.Time < m_simulationDuration )
			{
				m_hydrographPatternPoints.Add( new HydrographPatternPoint(m_simulationDuration, hydrographPatternPoint.Flow) );
			}
		}

		private void EnsureRepeatingPattern()
		{
			HydrographPatternPoint hydrographPatternPoint = null;

			hydrographPatternPoint = (HydrographPatternPoint)m_hydrographPatternPoints[0];

			double firstFlow = hydrographPatternPoint.Flow;

			hydrographPatternPoint = (HydrographPatternPoint)m_hydrographPatternPoints[m_hydrographPatternPoints.Count - 1];

			double lastFlow = hydrographPatternPoint.Flow;

			// The closing point sits one second after the last point, so it survives only if that
			// time is a multiple of the hydraulic time step; otherwise RemoveIntermediatePoints
			// drops it.
			if (firstFlow != lastFlow)
			{
				m_hydrographPatternPoints.Add(new HydrographPatternPoint(hydrographPatternPoint.Time + 1, firstFlow));
			}
		}

		private void EnsurePointsAtEveryHydraulicTimeStep()
		{
			HydrographPatternPoint hydrographPatternPoint = null;

			// For each step time, walks backward to the last point at or before it: an exact match
			// is left alone, otherwise a point interpolated with the next one is inserted after
			// it. AdjustPatternRange guarantees points at or before zero and at or after the
			// duration, so index + 1 always exists. The step must be positive for this loop to
			// end.
			for (int timeIndex = 0; timeIndex <= m_simulationDuration; timeIndex += m_hydraulicTimeStep)
			{
				for (int index = m_hydrographPatternPoints.Count - 1; index >= 0; --index)
				{
					hydrographPatternPoint = (HydrographPatternPoint)m_hydrographPatternPoints[index];

					if (hydrographPatternPoint.Time == timeIndex)
					{
						break;
					}
					else if (hydrographPatternPoint.Time < timeIndex)
					{
						m_hydrographPatternPoints.Insert(index + 1, 
							new HydrographPatternPoint(timeIndex, GetLinearInterpolatedFlowForTimeAndIndexes(timeIndex, index, index + 1)));
						break;
					}
				}
			}
		}

		private void RemoveIntermediatePoints()
		{
			HydrographPatternPoint hydrographPatternPoint = null;

			for (int index = m_hydrographPatternPoints.Count - 1; index >= 0; --index)
			{
				hydrographPatternPoint = (HydrographPatternPoint)m_hydrographPatternPoints[index];

				int remainder = 0;

				// Keeps only times that are exact multiples of the step, e.g. with step 3600,
				// points at 1800 and 7201 are removed.
				Math.DivRem(hydrographPatternPoint.Time, m_hydraulicTimeStep, out remainder);

				if (remainder != 0)
				{
					m_hydrographPatternPoints.RemoveAt(index);
				}
			}
		}

		private void RemoveTimesBeforeZero()
		{
			HydrographPatternPoint hydrographPatternPoint = null;

			for (int index = m_hydrographPatternPoints.Count - 1; index >= 0; --index)
			{
				hydrographPatternPoint = (HydrographPatternPoint)m_hydrographPatternPoints[index];

				if (hydrographPatternPoint.Time < 0)
				{
					m_hydrographPatternPoints.RemoveAt(index);
				}
			}
		}

		private double GetLinearInterpolatedFlowForTimeAndIndexes(int time, int beforeIndex, int afterIndex)
		{
			HydrographPatternPoint hydrographPatternPoint = null;

			hydrographPatternPoint = (HydrographPatternPoint)m_hydrographPatternPoints[beforeIndex];

			double flowAtBeforeIndex = hydrographPatternPoint.Flow;
			int timeAtBeforeIndex = hydrographPatternPoint.Time;

			hydrographPatternPoint = (HydrographPatternPoint)m_hydrographPatternPoints[afterIndex];

			double flowAtAfterIndex = hydrographPatternPoint.Flow;
			int timeAtAfterIndex = hydrographPatternPoint.Time;

			// Equal flows return directly; otherwise the line through both points is evaluated,
			// e.g. (0, 2) and (3600, 6) give 4 at 1800.
			if (flowAtAfterIndex == flowAtBeforeIndex)
			{
				return flowAtBeforeIndex;
			}

			double slope = (flowAtAfterIndex - flowAtBeforeIndex) / (timeAtAfterIndex - timeAtBeforeIndex);

			double intercept = flowAtBeforeIndex - slope * timeAtBeforeIndex;

			double result = slope * time + intercept;

			return result;
		}
	}
}
