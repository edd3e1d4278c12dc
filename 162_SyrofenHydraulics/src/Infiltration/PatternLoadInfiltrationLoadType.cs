/*
 * Produces BaseFlow times a multiplier pattern that begins at StartTime and repeats with a period
 * equal to the last pattern time. Multipliers are interpolated from the table with the point (0,
 * StartMultiplier) prepended. When the pattern is not continuous, the value is held at the latest
 * tabulated time that is not after the current time, so it steps rather than ramps.
 */
using Syrofen.Support.NumericalMethods.Interpolation;

namespace Syrofen.Hydraulics.Infiltration
{
	public class PatternLoadInfiltrationLoadType : TimeVariantInfiltrationLoadTypeBase
	{
		private double m_StartTime;
		private double m_StartMultiplier;
		private double m_BaseFlow;
		private bool m_isContinuous;

		public PatternLoadInfiltrationLoadType(double[] times, double[] multipliers, bool isContinuous):base(times, multipliers)
		{
			m_isContinuous = isContinuous;
		}

		public override double CalculateLocalInfiltration(double time)
		{
			if (time < StartTime)
				return 0.0;

			// make list cyclic
			double finalTime = m_times[m_times.Length-1];
			time -= StartTime;

			// Example: times {1, 2, 4}, StartTime 0 and time 5 give 5 % 4 = 1.
			time = time % finalTime;

			// if the flow is not continuous get the closest t which happened earlier that the current time
			if (!m_isContinuous)
			{
				int i=0;
				while (m_times[i] <= time)
				{
					i += 1;
				}
				// The loop stops one entry past the match, so step back. With times {1, 2, 4},
				// time 1 stops at index 1 and holds at 1. A time below 1 gives −1 and uses time 0,
				// which is the StartMultiplier point.
				i -= 1;
				time = (i < 0) ? 0.0 : m_times[i];
			}

			return BaseFlow * this.YValueAtTime(time);
		}

		protected override double YValueAtTime(double atime)
		{
			double result = 0;
			double dummy = 0;

			double[] times = new double[m_times.Length + 1];
			double[] yvals = new double[m_yvalues.Length + 1];

			times[0] = 0.0;
			yvals[0] = StartMultiplier;

			for (int i = 0; i < m_times.Length; ++i)
			{
				times[i+1] = m_times[i];
				yvals[i+1] = m_yvalues[i];
			}

			Interpolator.Linear(times, yvals, atime, ref result, ref dummy);
			return result;
		}

		#region Properties
		public double BaseFlow
		{
			get { return m_BaseFlow; }
			set { m_BaseFlow = value; }
		}

		public double StartTime
		{
			get { return m_StartTime; }
			set { m_StartTime = value; }
		}

		public double StartMultiplier 
		{ 
			get { return m_StartMultiplier; }
			set { m_StartMultiplier = value; }
		}
		#endregion Properties
	}
}
