/*
 * Holds a rectangular cross-section's rise and span for one element, each kept with the numeric
 * formatter the loader used to set that field's working unit before reading. Every member is
 * settable, and nothing is checked.
 */
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.CrossSections
{
    public class RectangularCrossSectionData
    {
        private double m_rise;
        private NumericFormatter m_riseNumericFormatter;
        private double m_span;
        private NumericFormatter m_spanNumericFormatter;

        // Public Methods
        public RectangularCrossSectionData()
        {
            // provides a default constructor
        }

        /// <summary>
        /// Arguments alternate value and formatter. With the parameterless constructor, both values
        /// stay 0 and both formatters stay null until set.
        /// </summary>
        public RectangularCrossSectionData(double rise, NumericFormatter riseNumericFormatter, double span, NumericFormatter spanNumericFormatter)
        {
            m_rise = rise;
            m_riseNumericFormatter = riseNumericFormatter;
            m_span = span;
            m_spanNumericFormatter = spanNumericFormatter;
        }

        // Public Properties
        public double Rise
        {
            get
            {
                return m_rise;
            }

            set
            {
                m_rise = value;
            }
        }

        public NumericFormatter RiseNumericFormatter
        {
            get
            {
                return m_riseNumericFormatter;
            }

            set
            {
                m_riseNumericFormatter = value;
            }
        }

        public double Span
        {
            get
            {
                return m_span;
            }

            set
            {
                m_span = value;
            }
        }

        public NumericFormatter SpanNumericFormatter
        {
            get
            {
                return m_spanNumericFormatter;
            }

            set
            {
                m_spanNumericFormatter = value;
            }
        }
    }
}
