/*
 * Supplies one lazily created, shared NumberFormatInfo whose decimal separator is a period, so
 * numbers format and parse the same way whatever the machine's culture.
 */
using System.Globalization;

namespace Syrofen.ArcGIS.ThiessenPolygon.Support
{
    public class FormatProvider
    {
        /// <summary>
        /// Created on the first read of Current and then kept, since nothing here resets it.
        /// </summary>
        static private FormatProvider m_current;
        private NumberFormatInfo m_numberFormatInfo;

        private FormatProvider() { }

        /// <summary>
        /// Gets the current format provider;
        /// </summary>
        static public FormatProvider Current
        {
            get
            {
                if (m_current == null)
                {
                    m_current = new FormatProvider();
                }
                return m_current;
            }
        }

        public NumberFormatInfo NumberFormatInfo
        {
            get
            {
                if (m_numberFormatInfo == null)
                {
                    m_numberFormatInfo = new NumberFormatInfo();
                    // Only the separator is set; every other setting keeps the culture-independent
                    // defaults of a new NumberFormatInfo.
                    m_numberFormatInfo.NumberDecimalSeparator = ".";
                }

                return m_numberFormatInfo;
            }
        }
    }
}
