/*
 * Passes a change to one numeric formatter, or to a list of them, to FormatChanged listeners,
 * wrapping either in FormatChangeEventArgs; with no listeners nothing happens.
 */
using System.Collections;

using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Raises FormatChanged for one changed numeric formatter or for a list of them.
    /// </summary>
    public class NumericFormatterEventChannel : INumericFormatterEventChannel
    {
        public event FormatChangeHandler FormatChanged;

        public void NotifyFormatChanged(NumericFormatter anumericFormatter)
        {
            OnFormatChanged(new FormatChangeEventArgs(anumericFormatter));
        }

        public void NotifyFormatChanged(IList anumericFormatters)
        {
            OnFormatChanged(new FormatChangeEventArgs(anumericFormatters));
        }

        /// <summary>
        /// Virtual so a subclass can add to or replace how the event is raised.
        /// </summary>
        protected virtual void OnFormatChanged(FormatChangeEventArgs afea)
        {
            if (FormatChanged != null)
            {
                FormatChanged(this, afea);
            }
        }
    }
}
