/*
 * Holds a fixed pair of a time in seconds and a multiplier, set once by the constructor and read
 * through get-only properties.
 */
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// Summary description for PatternPoint.
	/// </summary>
	public class PatternPoint
	{
		private int	m_time = 0;
		private double m_multiplier = 0;

		/// <summary>
		/// Any values are stored as given, including negative times.
		/// </summary>
		public PatternPoint(int timeInSeconds, double multiplier)
		{
			m_time = timeInSeconds;
			m_multiplier = multiplier;
		}

		public int Time
		{
			get
			{
				return m_time;
			}
		}

		public double Multiplier
		{
			get
			{
				return m_multiplier;
			}
		}
	}
}
