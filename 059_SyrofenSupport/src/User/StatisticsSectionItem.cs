/*
 * A labelled integer counter that starts at 0. It can be overwritten through Count or raised by
 * one or by an amount.
 */
namespace Syrofen.Support.User
{
	public class StatisticsSectionItem
	{
        private string m_label;
        private int m_count;

		public StatisticsSectionItem(string alabel)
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

        public int Count
        {
            get
            {
                return m_count;
            }
            set
            {
                m_count = value;
            }
        }
        
        public void Increment()
        {
            m_count++;
        }

        /// <summary>
        /// Adds the amount as given; a negative amount lowers the count.
        /// </summary>
        public void IncrementByAmount(int incrementAmount)
        {
            m_count += incrementAmount;
        }            
	}
}
