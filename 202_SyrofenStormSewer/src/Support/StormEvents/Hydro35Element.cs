using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// This Hydro35 element contains a 2yr and 1jhundred year volume for the hydro35 rule
    /// </summary>
    public class Hydro35Element
    {
        private int m_intStormEventGroupID;
        private IEditField m_field2Yr;
        private IEditField m_field100Yr;

        /// <summary>
        /// Initialized an Hydro35 element with a 1 and 100 year volume for the hydro35 rule
        /// </summary>
        public Hydro35Element(int stormEventGroupID, IEditField twoYrField, IEditField hundrenYrField)
        {
            m_intStormEventGroupID = stormEventGroupID;
            m_field2Yr = twoYrField;
            m_field100Yr = hundrenYrField;
        }

        /// <summary>
        /// Sets/gets the 2yr volume for the hydro35 rule
        /// </summary>
        public double TwoYrVolume
        {
            // Values are not cached; each read and write goes straight to the wrapped field for
            // the stored group id, and the cast needs the field to hold a boxed double.
            get { return (double)m_field2Yr.GetValue(StormEventGroupID); }
            set { m_field2Yr.SetValue(StormEventGroupID, value); }
        }

        /// <summary>
        /// Sets/gets the 100yr volume for the hydro35 rule
        /// </summary>
        public double HundredYrVolume
        {
            get { return (double)m_field100Yr.GetValue(StormEventGroupID); }
            set { m_field100Yr.SetValue(StormEventGroupID, value); }
        }

        /// <summary>
        /// Gets the storm event group ID
        /// </summary>
        private int StormEventGroupID
        {
            get { return m_intStormEventGroupID; }
        }
    }
}
