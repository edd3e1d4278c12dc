using System;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{
    /// <summary>
    /// Summary of one statistics run shown to the user; the threshold, period and method properties
    /// are kept as display strings, not as numbers.
    /// </summary>
    public class StatsResults
    {
        #region Instance Variables

		/// <summary>
		/// Number of events found in the result
		/// </summary>
		private int m_numOfEvents;

		/// <summary>
		/// Duration of the simulation
		/// </summary>
        private int m_duration;

		/// <summary>
		/// Average event
		/// </summary>
        private double m_mean;

		/// <summary>
		/// How dispersed the values are in the results
		/// </summary>
        private double m_stdDev;

		/// <summary>
		/// How skewed the results are
		/// </summary>
        private double m_skew;

		/// <summary>
		/// Lowest value of the event
		/// </summary>
        private double m_xmin;

		/// <summary>
		/// Highest value of the event
		/// </summary>
        private double m_xmax;

		/// <summary>
		/// Event frequency
		/// </summary>
        private double m_eventFreq;

		/// <summary>
		/// String representation of the selected object
		/// </summary>
        private string m_bjectStr;

		/// <summary>
		/// String representation of the selected variable
		/// </summary>
        private string m_variableStr;

		/// <summary>
		/// Indicates from when in a simulation results to when should be
		/// used to calculate statistics.
		/// </summary>
        private string m_eventPeriod;

		/// <summary>
		/// Indicates statistic method used in calculation of the statistics
		/// </summary>
        private string m_eventStatistic;

		/// <summary>
		/// Minimum difference between subsequent flow values of a storm e.g.
		/// flows under this value will not be taken into
		/// consideration for event separation.
		/// </summary>
		private string m_eventThreshold;

		/// <summary>
		/// Volume threshold
		/// </summary>
		private string m_eventVolumeThreshold;

		/// <summary>
		/// PeriodOfRecord value for the statistics
		/// </summary>
        private string m_periodOfRecord;

        #endregion

        #region constructors
        /// <summary>
        /// The string properties stay null until assigned, so a reader must allow for null text.
        /// </summary>
        public StatsResults()
        {
        }
        #endregion

        #region Properties

		/// <summary>
		/// Duration of the simulation
		/// </summary>
        public int Duration
        {
            // Stored as a whole number, so any fractional part of the duration is lost when it is
            // set.
            get { return m_duration; }
            set { m_duration = value; }
        }

		/// <summary>
		/// Average event
		/// </summary>
        public double Mean
        {
            get { return m_mean; }
            set { m_mean = value; }
        }

		/// <summary>
		/// How dispersed the values are in the results
		/// </summary>
        public double StdDev
        {
            get { return m_stdDev; }
            set { m_stdDev = value; }
        }

		/// <summary>
		/// How skewed the results are
		/// </summary>
        public double Skew
        {
            get { return m_skew; }
            set { m_skew = value; }
        }

		/// <summary>
		/// Lowest value of the event
		/// </summary>
        public double Xmin
        {
            get { return m_xmin; }
            set { m_xmin = value; }
        }

		/// <summary>
		/// Highest value of the event
		/// </summary>
        public double Xmax
        {
            get { return m_xmax; }
            set { m_xmax = value; }
        }

		/// <summary>
		/// Event frequency
		/// </summary>
        public double EventFreq
        {
            // Not derived from NumOfEvents and Duration here; whoever fills the object must keep
            // these values consistent.
            get { return m_eventFreq; }
            set { m_eventFreq = value; }
        }

		/// <summary>
		/// Number of events found in the result
		/// </summary>
        public int NumOfEvents
        {
            get { return m_numOfEvents; }
            set { m_numOfEvents = value; }
        }

		/// <summary>
		/// String representation of the selected object
		/// </summary>
        public string ObjectStr
        {
            get { return m_bjectStr; }
            set { m_bjectStr = value; }
        }

		/// <summary>
		/// String representation of the selected variable
		/// </summary>
        public string VariableStr
        {
            get { return m_variableStr; }
            set { m_variableStr = value; }
        }

		/// <summary>
		/// Indicates from when in a simulation results to when should be
		/// used to calculate statistics.
		/// </summary>
        public string EventPeriod
        {
            get { return m_eventPeriod; }
            set { m_eventPeriod = value; }
        }

		/// <summary>
		/// Indicates statistic method used in calculation of the statistics
		/// </summary>
        public string EventStatistic
        {
            get { return m_eventStatistic; }
            set { m_eventStatistic = value; }
        }

		/// <summary>
		/// Minimum difference between subsequent flow values of a storm e.g.
		/// flows under this value will not be taken into
		/// consideration for event separation.
		/// </summary>
		public string EventThreshold
		{
			// Holds the threshold as formatted text, so it cannot be compared numerically without
			// parsing it back.
			get { return m_eventThreshold; }
			set { m_eventThreshold = value; }
		}

		/// <summary>
		/// Volume threshold
		/// </summary>
		public string EventVolumeThreshold
		{
			get { return m_eventVolumeThreshold; }
			set { m_eventVolumeThreshold = value; }
		}

		/// <summary>
		/// PeriodOfRecord value for the statistics
		/// </summary>
        public string PeriodOfRecord
        {
            get { return m_periodOfRecord; }
            set { m_periodOfRecord = value; }
        }

        #endregion
    }
}
