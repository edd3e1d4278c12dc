/*
 * Read-only holder for bar chart data: parallel time and Y value arrays plus the unit of the time
 * values, all set once in the constructor. The arrays are kept by reference, so later changes by
 * the caller show through.
 */
using System;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Windows.Forms.Steema.Support
{
    public class BarChartControlData
    {
        private Array m_TimeValues;
        private Array m_YValues;
        private Unit m_TimeUnit;

        public BarChartControlData(Array timeValues, Array yValues , Unit timeUnit)
        {
            m_TimeValues = timeValues;
            m_YValues = yValues;
            m_TimeUnit = timeUnit;
        }

        public Array TimeValues
        {
            get { return m_TimeValues; }
        }

        public Array YValues
        {
            get { return m_YValues; }
        }

        public Unit TimeUnit
        {
            get { return m_TimeUnit; }
        }
    }
}
