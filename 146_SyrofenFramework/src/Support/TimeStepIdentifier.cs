namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A time step by its index, its index as the animation controls count it, and the range of
    /// those (-1 where there is none).
    /// </summary>
    public class TimeStepIdentifier
    {
        public TimeStepIdentifier(int index, int adjustedIndex, int minimum, int maximum)
        {
            m_index = index;
            m_adjustedIndex = adjustedIndex;
            m_minimum = minimum;
            m_maximum = maximum;
        }

        public int Index
        {
            get { return m_index; }
        }

        public int AdjustedIndex
        {
            get { return m_adjustedIndex; }
        }

        public int Minimum
        {
            get { return m_minimum; }
        }

        public int Maximum
        {
            get { return m_maximum; }
        }

        private int m_index;
        private int m_adjustedIndex;
        private int m_minimum;
        private int m_maximum;
    }
}
