/*
 * Holds labelled counters for one statistics section, in a SortedList keyed by label. An item is
 * created the first time its label is incremented or set, so callers never add items explicitly.
 */
using System.Collections;

namespace Syrofen.Support.User
{
	public class StatisticsSection
	{

		private string m_label;
        private SortedList m_statisticsItems = new SortedList();

		public StatisticsSection(string alabel)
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
        /// Get-or-create. A new item starts with a count of 0, so incrementing an unseen label by 1
        /// leaves it at 1.
        /// </summary>
        private StatisticsSectionItem GetItem(string alabel)
        {
            if (!m_statisticsItems.ContainsKey(alabel))
            {
                StatisticsSectionItem item1 = new StatisticsSectionItem(alabel);
                m_statisticsItems.Add(alabel, item1);
                return item1;
            }
            return (StatisticsSectionItem)m_statisticsItems[alabel];
        }

        public void IncrementItem(string alabel)
        {
            IncrementItem(alabel, 1);
        }

        /// <summary>
        /// incrementAmount may be negative, which lowers the count.
        /// </summary>
        public void IncrementItem(string alabel, int incrementAmount)
        {
            StatisticsSectionItem item1 = GetItem(alabel);
            item1.IncrementByAmount(incrementAmount);
        }

        /// <summary>
        /// Overwrites whatever the item had accumulated. It creates the item if the label is new.
        /// </summary>
        public void SetItemCount(string alabel, int acount)
        {
            StatisticsSectionItem item1 = GetItem(alabel);
            item1.Count = acount;
        }

        /// <summary>
        /// The live sorted list of items, ordered by label.
        /// </summary>
        public SortedList Items
        {
            get
            {
                return m_statisticsItems;
            }
        }


	}
}
