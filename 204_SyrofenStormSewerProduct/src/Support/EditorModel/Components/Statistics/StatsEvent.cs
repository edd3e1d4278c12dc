using System;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{
	/// <summary>
	/// One statistical event; its natural ordering is by Value, from largest to smallest.
	/// </summary>
	public class StatsEvent : IComparable
    {
        #region Instance variables

		/// <summary>
		/// Start time of the event
		/// </summary>
        private DateTime m_startDate;

		/// <summary>
		/// Value of the event, e.g. maximum, minimum, maximum volume, etc.
		/// </summary>
        private double m_value;

		/// <summary>
		/// How long was the event occuring
		/// </summary>
        private double m_duration;

		/// <summary>
		/// Rank of the event
		/// </summary>
        private int m_rank;

		/// <summary>
		/// How often the event occurred
		/// </summary>
        private double m_exceedanceFrequency;

		/// <summary>
		/// How long does it take for the given event to return
		/// </summary>
        private double m_returnPeriod;

        #endregion

        #region constructors
        public StatsEvent()
        {
        }
		#endregion

		#region IComparable Members

		/// <summary>
		/// Comparing with null or a non-StatsEvent throws, because the cast is unchecked.
		/// </summary>
		public int CompareTo(object obj)
		{
			// The comparison is reversed on purpose, so sorting puts the largest Value first,
			// which suits ranking events by magnitude.
			if(((StatsEvent)obj).Value>this.Value)
			{
				return 1;
			}
			else if(((StatsEvent)obj).Value<this.Value)
			{
				return -1;
			}

			// Equal values compare as 0, and NaN also lands here, so a sort can leave such events
			// in any order.
			return 0;
		}

		#endregion

        #region Properties

		/// <summary>
		/// Start time of the event
		/// </summary>
        public DateTime StartDate
        {
            get { return m_startDate; }
            set { m_startDate = value; }
        }

		/// <summary>
		/// Value of the event, e.g. maximum, minimum, maximum volume, etc.
		/// </summary>
        public double Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

		/// <summary>
		/// How long was the event occuring
		/// </summary>
        public double Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }

		/// <summary>
		/// Rank of the event
		/// </summary>
        public int Rank
        {
            get { return m_rank; }
            // The rank is stored as given; no check ties it to the sort order.
            set { m_rank = value; }
        }

		/// <summary>
		/// How often the event occurred
		/// </summary>
        public double ExceedanceFrequency
        {
            get { return m_exceedanceFrequency; }
            set { m_exceedanceFrequency = value; }
        }

		/// <summary>
		/// How long does it take for the given event to return
		/// </summary>
        public double ReturnPeriod
        {
            get { return m_returnPeriod; }
            set { m_returnPeriod = value; }
        }

        #endregion
    }
}
