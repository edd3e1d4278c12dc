using Syrofen.Support.Support;

namespace Syrofen.Calculations.SWMM5
{
    /// <summary>
    /// This class represents all the results of a particular result field over time, for example,
    /// Inflow/Time is a result series.
    /// </summary>
    public class LIDResultSeries
    {
        LIDFieldType m_fieldType;
        DoubleCollection m_values;

        public LIDResultSeries(LIDFieldType fieldType)
        {
            m_fieldType = fieldType;
        }

        public LIDFieldType FieldType
        {
            get { return m_fieldType; }
        }

        /// <summary>
        /// The collection is created on first access, so Values never returns null.
        /// </summary>
        public DoubleCollection Values
        {
            get
            {
                if (m_values == null)
                {
                    m_values = new DoubleCollection();
                }

                return m_values;
            }
        }
    }
}
