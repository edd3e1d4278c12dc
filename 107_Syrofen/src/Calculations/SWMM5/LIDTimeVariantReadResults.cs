/*
 * Plain holder for the outcome of one read from LID time-variant results: a single value, a value
 * per time step, a statistics array, and a map from element id to value. Only the map is created
 * for the caller, empty on first access, and the arrays stay null until assigned.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.SWMM5
{
    public class LIDTimeVariantReadResults : ILIDTimeVariantReadResults
    {
        double m_doubleValueAt;
        IHmIDToDoubleDictionary m_values;
        double[] m_statistics;
        double[] m_valuesOverTime;

        public LIDTimeVariantReadResults()
        { }

        public double ValueAt
        {
            get { return m_doubleValueAt; }
            set { m_doubleValueAt = value; }
        }

        public double[] ValuesOverTime
        {
            get { return m_valuesOverTime; }
            set { m_valuesOverTime = value; }
        }

        public IHmIDToDoubleDictionary Values
        {
            get
            {
                if (m_values == null)
                {
                    m_values = new HmIDToDoubleHashtable();
                }

                return m_values;
            }
        }

        public double[] Statistics
        {
            get { return m_statistics; }
            set { m_statistics = value; }
        }
    }
}
