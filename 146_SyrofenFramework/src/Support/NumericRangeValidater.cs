using System;
using System.Globalization;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Accepts a number that lies within a range, bounds included. Value returns null for a valid
    /// number and a message otherwise; the factor overload shows the bounds scaled by the factor
    /// (storage to view units), while the number itself is checked as given.
    /// </summary>
    public class NumericRangeValidater : IChoiceValidater
    {
        private NumericRangeValidater(double adoubleMinimum, double adoubleMaximum, bool aboolMinimumExclusive)
        {
            m_doubleMinimum = adoubleMinimum;
            m_doubleMaximum = adoubleMaximum;
            m_boolMinimumExclusive = aboolMinimumExclusive;
        }

        /// <summary>
        /// Zero or more.
        /// </summary>
        public static NumericRangeValidater Positive()
        {
            return new NumericRangeValidater(0.0, double.MaxValue, false);
        }

        /// <summary>
        /// More than zero.
        /// </summary>
        public static NumericRangeValidater StrictlyPositive()
        {
            return new NumericRangeValidater(0.0, double.MaxValue, true);
        }

        public static NumericRangeValidater Minimum(double adoubleMinimum)
        {
            return new NumericRangeValidater(adoubleMinimum, double.MaxValue, false);
        }

        public static NumericRangeValidater MinimumMaximum(double adoubleMinimum, double adoubleMaximum)
        {
            return new NumericRangeValidater(adoubleMinimum, adoubleMaximum, false);
        }

        /// <summary>
        /// The digit counts that a standard numeric format string takes, such as the 3 of "d3".
        /// </summary>
        public static NumericRangeValidater StandardNumericPrecisionSpecifier()
        {
            return MinimumMaximum(0, 99);
        }

        public bool ChoicesOnly
        {
            get { return false; }
        }

        public bool IsValid(object aobject)
        {
            return Value(aobject) == null;
        }

        public ChoiceMapping Mapping()
        {
            return null;
        }

        /// <summary>
        /// The number when it lies in the range, else the fallback.
        /// </summary>
        public double ValidValue(double adoubleValue, double adoubleFallback)
        {
            return IsValid(adoubleValue) ? adoubleValue : adoubleFallback;
        }

        public string Value(object aobject)
        {
            return Value(aobject, 1.0);
        }

        public string Value(object aobject, double adoubleFactor)
        {
            double doubleValue;
            try
            {
                doubleValue = Convert.ToDouble(aobject, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                return TextManager.Current["hfs.NumericRangeValidaterValueIsNotANumber", Convert.ToString(aobject, CultureInfo.CurrentCulture)];
            }

            if (m_boolMinimumExclusive ? doubleValue <= m_doubleMinimum : doubleValue < m_doubleMinimum)
            {
                string key = m_boolMinimumExclusive ? "hfs.NumericRangeValidaterValueNotGreaterThan" : "hfs.NumericRangeValidaterValueLessThan";
                return TextManager.Current[key, Bound(m_doubleMinimum, adoubleFactor)];
            }

            if (doubleValue > m_doubleMaximum)
            {
                return TextManager.Current["hfs.NumericRangeValidaterValueGreaterThan", Bound(m_doubleMaximum, adoubleFactor)];
            }

            return null;
        }

        private static string Bound(double adoubleBound, double adoubleFactor)
        {
            return (adoubleBound * adoubleFactor).ToString(CultureInfo.CurrentCulture);
        }

        private double m_doubleMinimum;
        private double m_doubleMaximum;
        private bool m_boolMinimumExclusive;
    }
}
