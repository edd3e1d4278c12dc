using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// A valve closure-over-time series, turned into engine pattern multipliers once m_computed is
	/// set.
	/// </summary>
	public class RelativeClosurePattern
	{
		#region Public methods

		public void AddPoint(int timeInSeconds, double relativeClosure)
		{
			// Every new point invalidates any earlier computation, so GetEpanetPatternPoints
			// throws until the pattern is computed again.
			m_computed = false;
			RelativeClosurePatternPoint point = new RelativeClosurePatternPoint(timeInSeconds, relativeClosure);
			m_relativeClosurePatternPoints.Add(point);
		}

		/// <summary>
		/// Returns the largest relative closure. With no points it returns double.MinValue.
		/// </summary>
		public double GetBaseRelativeClosure()
		{
			double			base_ = double.MinValue;

			for(int i = 0; i < m_relativeClosurePatternPoints.Count; i++)
			{
				RelativeClosurePatternPoint point = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[i];

				if(point.RelativeClosure > base_)
				{
					base_ = point.RelativeClosure;
				}
			}

			return base_;
		}

		public PatternPoint[] GetEpanetPatternPoints()
		{
			if(!m_computed)
			{
				throw new Exception("Must compute the pattern before attempting to get its points.");
			}

			double			baseRelativeClosure = GetBaseRelativeClosure();
		
			// A maximum of zero or less would make the normalisation divide by zero or flip sign,
			// so the values are left unscaled.
			if (baseRelativeClosure <= 0)
			{
				baseRelativeClosure = 1;
			}

			// The last point is left out. With base 0.8, closures 0.4 and 0.8 give multipliers 0.5
			// and 1.0.
			PatternPoint[] points = new PatternPoint[m_relativeClosurePatternPoints.Count - 1];

			for(int i = 0; i < m_relativeClosurePatternPoints.Count - 1; i++)
			{
				RelativeClosurePatternPoint	relClosurePoint = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[i];
				points[i] = new PatternPoint(relClosurePoint.Time, relClosurePoint.RelativeClosure / baseRelativeClosure);
 			}

			return points;
		}
		#endregion

		#region Private methods

		private void Sort()
		{
			m_relativeClosurePatternPoints.Sort(new RelativeClosurePatternPointComparer());
		}

		private void AdjustPatternTimesForSimulationStartTime(int simulationStartTime)
		{
			for(int i = 0; i < m_relativeClosurePatternPoints.Count; i++)
			{
				RelativeClosurePatternPoint relClosurePoint = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[i];
				// Makes times relative to the simulation start. A start of 3600 moves t=4000 to
				// 400.
				relClosurePoint.Time -= simulationStartTime;
			}
		}

		private void EnsurePointsAtEveryTimeStep(int timeStep)
		{
			RelativeClosurePatternPoint	point1 = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[0];
			int timeStart = point1.Time;
			RelativeClosurePatternPoint	point2 = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[m_relativeClosurePatternPoints.Count - 1];
			int timeFinish = point2.Time;

			// Rounds down to a step multiple, then goes one step earlier. With step 60 and start
			// 130: 130/60*60-60 = 60.
			timeStart = timeStart/timeStep * timeStep - timeStep;
			for(int time = timeStart; time <= timeFinish; time += timeStep)
			{
				for(int i = m_relativeClosurePatternPoints.Count - 1; i >= 0; i--)
				{
					point1 = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[i];

					if(point1.Time == time)
					{
						break;
					}
					else if(point1.Time < time)
					{
						// Inserts after the last point earlier than time and interpolates from its
						// neighbour. Because of the break, each step time is added at most once.
						m_relativeClosurePatternPoints.Insert(i + 1, new RelativeClosurePatternPoint(time, GetLinearInterpolatedRelativeClosureForTimeAndIndexes(time, i, i + 1)));
						break;
					}
				}
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool UpdateSmallestTimeStep()
		{
			RelativeClosurePatternPoint relClosurePoint = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[0];
			int time1 = relClosurePoint.Time;
			int smallestDt = int.MaxValue;
			int time2;

			for(int i = 1; i < m_relativeClosurePatternPoints.Count; i++)
			{
				relClosurePoint = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[i];
				time2 = relClosurePoint.Time;

				smallestDt = Math.Min(smallestDt, (time2 - time1));
				time1 = time2;
			}

			// Only a smaller gap is taken. A zero gap means duplicate times, and it leaves the
			// step unchanged with a false result.
			if(m_smallestTimeStep > smallestDt)
			{
				if(smallestDt == 0)
				{
					return false;
				}

				m_smallestTimeStep = smallestDt;
				return true;


			}
			return false;
		}

		private void ExtendPatternToHydraulicTimeStep()
		{
			int	i;
			double[] deltaRelativeClosures = null;

			RelativeClosurePatternPoint relClosurePoint = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[0];
			int time1 = relClosurePoint.Time;
			relClosurePoint = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[m_relativeClosurePatternPoints.Count - 1];
			int time2 = relClosurePoint.Time;
			// An end already on a hydraulic step needs no extension.
			int remainder = time2 % m_hydraulicTimeStep;

			if(remainder == 0)
			{
				return;
			}

			int	deltaTime = time2 - time1;

			// When the span is a multiple of the step, the pattern is rotated: the first point is
			// dropped and the second is re-added one span later, until the end falls on a step.
			if (deltaTime % m_hydraulicTimeStep == 0)
			{
				while(((RelativeClosurePatternPoint)m_relativeClosurePatternPoints[m_relativeClosurePatternPoints.Count - 1]).Time % m_hydraulicTimeStep != 0)
				{
					RelativeClosurePatternPoint lastPoint = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[1];
					m_relativeClosurePatternPoints.RemoveAt(0);
					m_relativeClosurePatternPoints.Add(new RelativeClosurePatternPoint(lastPoint.Time + deltaTime, lastPoint.RelativeClosure));
				}
			}
			else
			{
				// These are the closure values after the first point. The name notwithstanding,
				// they are not differences.
				deltaRelativeClosures = new double[m_relativeClosurePatternPoints.Count - 1];
				for(i = 1; i < m_relativeClosurePatternPoints.Count; i++)
				{
					relClosurePoint = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[i];
					deltaRelativeClosures[i - 1] = relClosurePoint.RelativeClosure;
				}
				// The pattern repeats at the smallest step until the end falls on a hydraulic
				// step. The cap at twice the duration stops a loop that would never land on one.
				while ((((RelativeClosurePatternPoint)m_relativeClosurePatternPoints
					[m_relativeClosurePatternPoints.Count - 1]).Time % m_hydraulicTimeStep != 0) &&
					(((RelativeClosurePatternPoint)m_relativeClosurePatternPoints
					[m_relativeClosurePatternPoints.Count - 1]).Time < m_simulationDuration * 2))
				{
					for(i = 0; i < deltaRelativeClosures.Length; i++)
					{
						time2 = time2 + m_smallestTimeStep;
						m_relativeClosurePatternPoints.Add(new RelativeClosurePatternPoint(time2, deltaRelativeClosures[i]));
					}
				}
			}
		}

		private void RemoveIntermediatePoints()
		{
			// Goes backwards so that RemoveAt does not shift the indices still to be checked.
			for(int i = m_relativeClosurePatternPoints.Count - 1; i >= 0; i--)
			{
				RelativeClosurePatternPoint	relClosurePoint = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[i];

				if(relClosurePoint.Time % m_hydraulicTimeStep != 0)
				{
					m_relativeClosurePatternPoints.RemoveAt(i);
				}
			}
		}

		private void AdjustPatternForNegativeTimes()
		{
			// Each pass moves all points by one span. The loop ends only when the span is
			// positive.
			while(((RelativeClosurePatternPoint)m_relativeClosurePatternPoints[0]).Time < 0)
			{
				RelativeClosurePatternPoint firstPoint = (RelativeClosurePatternPoint)m_relativeClosurePatternPoints[0];
				RelativeClosurePatternPoint lastPoint =	(RelativeClosurePatternPoint)m_relativeClosurePatternPoints[m_relativeClosurePatternPoints.Count - 1];
				int deltaTime = lastPoint.Time - firstPoint.Time;

				for(int i = 0; i < m_relativeClosurePatternPoints.Count; i++)
				{
					RelativeClosurePatternPoint relClosurePoint = (RelativeClosurePatternPoint)m_relativeClosurePatternPoints[i];
					relClosurePoint.Time = relClosurePoint.Time + deltaTime;
				}
			}
		}

		private void AdjustPatternForStartTime()
		{
			// Move the questionable times. We want our tank patterns to be strictly positive. The reason
			// for this is that during EPS runs the results are accumulated at different times in EPANET.
			// This might invalidate the results for some time steps, as we may effectively have two result
			// sets for the same time, resulting in adding up the results twice. The ramification of that
			// would be invalid results. So we begin at first question mark within all possible times that
			// the tank pattern would be applied in EPANET. We make all times that are before the hydraulics
			// time step positive. We will have mirrored values before the hydraulics time step, but "behind"
			// the zero time. This will not be an issue for EPANET since it will not look for results on
			// negative times when simulation starts at 0 hours.

			// So first we get the first time.
			RelativeClosurePatternPoint	firstPoint = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[0];

			// Then we calculate how many hydraulics time steps we've got before our first point.

			int	numHydTimeStepsBefore = firstPoint.Time / m_hydraulicTimeStep;

			// Next we get the last pattern time and its relative closure. This is how many times EPANET
			// runs simulation (hydraulics + WQ).

			int	j = m_relativeClosurePatternPoints.Count - 2;
			RelativeClosurePatternPoint	lastPattern;

			ArrayList tempPatternPoints = new ArrayList(numHydTimeStepsBefore);

			for(int i = 1; i <= numHydTimeStepsBefore; i++)
			{
				lastPattern = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[j];
				tempPatternPoints.Add(new RelativeClosurePatternPoint(firstPoint.Time - i * m_hydraulicTimeStep, lastPattern.RelativeClosure));
				j--;
				if(j == -1)
				{
					j = m_relativeClosurePatternPoints.Count - 2;
				}
			}

			for(int i = 0; i < numHydTimeStepsBefore; i++)
			{
				RelativeClosurePatternPoint point = (RelativeClosurePatternPoint)tempPatternPoints[i];
				// Each point inserted at the front drops the last one, so the point count stays
				// the same.
				m_relativeClosurePatternPoints.Insert(0, point);
				m_relativeClosurePatternPoints.RemoveAt(m_relativeClosurePatternPoints.Count - 1);
			}
		}

		private double GetLinearInterpolatedRelativeClosureForTimeAndIndexes(int time, int beforeIndex, int afterIndex)
		{
			RelativeClosurePatternPoint relClosurePoint = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[beforeIndex];

			double relClosure1 = relClosurePoint.RelativeClosure;
			int	time1 = relClosurePoint.Time;
			relClosurePoint = (RelativeClosurePatternPoint) m_relativeClosurePatternPoints[afterIndex];
			double relClosure2 = relClosurePoint.RelativeClosure;
			int	time2 = relClosurePoint.Time;

			double rc;

			// Equal values skip the slope. When the values differ, equal times divide by zero.
			if(relClosure2 == relClosure1)
			{
				rc = relClosure1;
			}
			else
			{
				double svh = (relClosure2 - relClosure1)/(time2 - time1);
				double b = relClosure1 - svh * time1;
				rc = svh * time + b;
			}

			return rc;
		}
		#endregion

		#region Fields

		private int			m_simulationDuration;
		private int			m_hydraulicTimeStep;
		private int			m_smallestTimeStep;
		private ArrayList	m_relativeClosurePatternPoints;
		private bool		m_computed;

		#endregion
	}
}
