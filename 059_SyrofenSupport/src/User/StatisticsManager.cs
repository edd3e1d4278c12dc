/*
 * Groups statistics sections under a label. Sections are created on demand and kept in a
 * SortedList, so Sections enumerates them in key order.
 */
using System.Collections;

namespace Syrofen.Support.User
{
	public class StatisticsManager
	{
		private string m_label;
        private SortedList m_statisticsSections = new SortedList();

		public StatisticsManager(string alabel)
		{
			m_label = alabel;
		}
		
		public string Label
		{
			get
			{
				return m_label;
			}
		}

        /// <summary>
        /// Get-or-create: the first call with a label adds a new section, and later calls return
        /// the same instance. A null label throws from SortedList.ContainsKey.
        /// </summary>
        public StatisticsSection GetSection(string alabel)
        {
            if (!m_statisticsSections.ContainsKey(alabel))
            {
                StatisticsSection label = new StatisticsSection(alabel);
                m_statisticsSections.Add(alabel, label);
                return label;
            }
            return (StatisticsSection)m_statisticsSections[alabel];
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers can add or remove sections directly.
        /// </summary>
        public SortedList Sections
        {
            get
            {
                return m_statisticsSections;
            }
        }

	}
}
