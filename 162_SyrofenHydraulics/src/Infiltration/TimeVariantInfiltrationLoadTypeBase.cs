using Syrofen.Support.NumericalMethods.Interpolation;

namespace Syrofen.Hydraulics.Infiltration
{
	public abstract class TimeVariantInfiltrationLoadTypeBase : InfiltrationLoadTypeBase
	{
		protected double[] m_times;
		protected double[] m_yvalues;

		public abstract double CalculateLocalInfiltration(double time);

		/// <summary>
		/// Used to construct the Hydrograph and PatternLoad type
		/// </summary>
		/// <param name="times">The time component of the lists</param>
		/// <param name="yvalues">Can be Flow in case of a Hydrograph or the multiplier in case of a PatternLoad.</param>
		public TimeVariantInfiltrationLoadTypeBase(double[] times, double[] yvalues)
		{
			m_times = times;
			m_yvalues = yvalues;
		}

		public virtual double CalculateLocalTotalInfiltration(double time)
		{
			return CalculateLocalInfiltration(time) + InfiltrationAdditionalFlow;
		}

		#region Helper Methods
		protected virtual double YValueAtTime(double atime)
		{
			double result = 0;
			double dummy = 0;

			// A single value is a constant. An empty series yields 0.
			if (m_yvalues.Length == 1)
			{
				result = m_yvalues[0];
			}
			else if (m_yvalues.Length != 0)
			{
				Interpolator.Linear(Times, YValues, atime, ref result, ref dummy);
			}

			return result;
		}
		#endregion Helper Methods

		#region Properties
		protected double[] Times
		{
			get { return m_times; }
		}

		protected double[] YValues
		{
			get { return m_yvalues; }
		}
		#endregion Properties
	}
}
