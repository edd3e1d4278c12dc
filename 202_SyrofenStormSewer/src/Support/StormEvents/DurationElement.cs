namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// This durration element is used as an object in the object list manager contained within the DuractionField, this element stores the current durration as a double.
    /// </summary>
    public class DurationElement
    {
        /// <summary>
        /// Starts at 0 until Duration is set.
        /// </summary>
        private double m_doubleDuration;

        /// <summary>
        /// Initialize a duration element by setting the current durration to 0
        /// </summary>
        public DurationElement()
        {
        }

        /// <summary>
        /// gets or sets the durration
        /// </summary>
        public double Duration
        {
            get { return m_doubleDuration; }
            set { m_doubleDuration = value; }
        }
    }
}
