/*
 * Holds seven summary statistics of a series as settable doubles. The constructor unpacks them
 * once from an array whose slots are fixed by the private index constants.
 */
namespace Syrofen.Framework.Manager
{

	public class StatisticsElement 
	{
		//*********************************************************************
		#region Constructors 
		public StatisticsElement(double[] statistics)
		{
			// The array needs at least seven entries, in this order: area under curve, count,
			// maximum, mean, minimum, standard deviation, sum. A shorter array throws
			// IndexOutOfRangeException, and extra entries are ignored.
			m_doubleAreaUnderCurve = statistics[StatisticsElement.AREAUNDERCURVE];
			m_doubleCount = statistics[StatisticsElement.COUNT];
			m_doubleMaximum = statistics[StatisticsElement.MAXIMUM];
			m_doubleMean = statistics[StatisticsElement.MEAN];
			m_doubleMinimum = statistics[StatisticsElement.MINIMUM];
			m_doubleStandardDeviation = statistics[StatisticsElement.STANDARDDEVIATION];
			m_doubleSum = statistics[StatisticsElement.SUM];
		}
		#endregion

		//*********************************************************************
		#region Properties 
		public double AreaUnderCurve 
		{
			get{return m_doubleAreaUnderCurve;}		
			set{m_doubleAreaUnderCurve = value;}
		}
		/// <summary>
		/// Count is a double because it is read from the same double array as the other statistics.
		/// </summary>
		public double Count
		{
			get{return m_doubleCount;}		
			set{m_doubleCount = value;}
		}
		public double Maximum
		{
			get{return m_doubleMaximum;}		
			set{m_doubleMaximum = value;}
		}
		public double Mean
		{
			get{return m_doubleMean;}		
			set{m_doubleMean = value;}
		}
		public double Minimum
		{
			get{return m_doubleMinimum;}		
			set{m_doubleMinimum = value;}
		}
		public double StandardDeviation
		{
			get{return m_doubleStandardDeviation;}		
			set{m_doubleStandardDeviation = value;}
		}
		public double Sum
		{
			get{return m_doubleSum;}		
			set{m_doubleSum = value;}
		}
		#endregion
		#region Fields 
		double m_doubleAreaUnderCurve;
		double m_doubleCount;
		double m_doubleMaximum;
		double m_doubleMean;
		double m_doubleMinimum;
		double m_doubleStandardDeviation;
		double m_doubleSum;
		/// <summary>
		/// These indices set the array layout the constructor reads; changing one changes which
		/// value each property receives.
		/// </summary>
		const int AREAUNDERCURVE = 0;
		const int COUNT = 1;
		const int MAXIMUM = 2;
		const int MEAN = 3;
		const int MINIMUM = 4;
		const int STANDARDDEVIATION = 5;
		const int SUM = 6;
		#endregion

	}
}
