/*
 * Carries the numeric formatters whose format changed, either a single one wrapped in a new list
 * or a caller's list held as given. A listener can ask by name whether a given formatter is among
 * them.
 */
using System;
using System.Collections;

using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Names the numeric formatters whose format changed.
    /// </summary>
    public class FormatChangeEventArgs : EventArgs
    {
        private IList m_numericFormatters;

        public FormatChangeEventArgs(NumericFormatter anumericFormatter)
        {
            m_numericFormatters = new ArrayList();
            m_numericFormatters.Add(anumericFormatter);
        }

        public FormatChangeEventArgs(IList anumericFormatters)
        {
            // The caller's list is kept as the same instance, so later changes to it show through
            // NumericFormatters.
            m_numericFormatters = anumericFormatters;
        }

        public IList NumericFormatters
        {
            get { return m_numericFormatters; }
        }

        public bool ContainsNumericFormatterNamed(string aname)
        {
            foreach (NumericFormatter numericFormatter in m_numericFormatters)
            {
                // Null entries are skipped, and names must match exactly by ordinal string
                // equality; an empty list gives false.
                if (numericFormatter != null && numericFormatter.Name == aname)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
