/*
 * Holds a trapezoidal cross-section for one element as four values, rise, bottom width and the
 * left and right side slopes, each paired with its own numeric formatter. CrossSectionDataLoader
 * fills it in that argument order, after setting each field's working unit from the matching
 * formatter. All members are settable, and nothing checks the values or that a formatter matches
 * its value.
 */
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.CrossSections
{
    public class TrapezoidalCrossSectionData
    {
        /// <summary>
        /// Each value field sits next to the formatter for it, and whoever sets them keeps the two
        /// in step.
        /// </summary>
        private double m_rise;
        private NumericFormatter m_riseNumericFormatter;
        private double m_bottomWidth;
        private NumericFormatter m_bottomWidthNumericFormatter;
        private double m_leftSideSlope;
        private NumericFormatter m_leftSideSlopeNumericFormatter;
        private double m_rightSideSlope;
        private NumericFormatter m_rightSideSlopeNumericFormatter;

        // Public Methods
        public TrapezoidalCrossSectionData()
        {
            // provides a default constructor
        }

        /// <summary>
        /// Arguments alternate value and formatter. The two side slopes share a type, so swapping
        /// them at a call site still compiles but stores left as right. The parameterless
        /// constructor leaves all four values at 0 and all four formatters null.
        /// </summary>
        public TrapezoidalCrossSectionData(double rise, NumericFormatter riseNumericFormatter, double bottomWidth, NumericFormatter bottomWidthNumericFormatter, double leftSideSlope, NumericFormatter leftSideSlopeNumericFormatter, double rightSideSlope, NumericFormatter rightSideSlopeNumericFormatter)
        {
            m_rise = rise;
            m_riseNumericFormatter = riseNumericFormatter;
            m_bottomWidth = bottomWidth;
            m_bottomWidthNumericFormatter = bottomWidthNumericFormatter;
            m_leftSideSlope = leftSideSlope;
            m_leftSideSlopeNumericFormatter = leftSideSlopeNumericFormatter;
            m_rightSideSlope = rightSideSlope;
            m_rightSideSlopeNumericFormatter = rightSideSlopeNumericFormatter;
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

        public double BottomWidth
        {
            get
            {
                return m_bottomWidth;
            }

            set
            {
                m_bottomWidth = value;
            }
        }

        public NumericFormatter BottomWidthNumericFormatter
        {
            get
            {
                return m_bottomWidthNumericFormatter;
            }

            set
            {
                m_bottomWidthNumericFormatter = value;
            }
        }

        /// <summary>
        /// Left and right slopes are stored separately, so a trapezoid with different side slopes
        /// keeps both values.
        /// </summary>
        public double LeftSideSlope
        {
            get
            {
                return m_leftSideSlope;
            }

            set
            {
                m_leftSideSlope = value;
            }
        }

        public NumericFormatter LeftSideSlopeNumericFormatter
        {
            get
            {
                return m_leftSideSlopeNumericFormatter;
            }

            set
            {
                m_leftSideSlopeNumericFormatter = value;
            }
        }

        public double RightSideSlope
        {
            get
            {
                return m_rightSideSlope;
            }

            set
            {
                m_rightSideSlope = value;
            }
        }

        public NumericFormatter RightSideSlopeNumericFormatter
        {
            get
            {
                return m_rightSideSlopeNumericFormatter;
            }

            set
            {
                m_rightSideSlopeNumericFormatter = value;
            }
        }
    }
}
