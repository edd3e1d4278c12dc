using System;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Contains information about the EditStormEventLibrarySettingsEvent to be passed to the listener code.
    /// </summary>
    public class EditStormEventLibrarySettingsEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and read-only afterwards.
        /// </summary>
        private StormEventDataType m_typeStormEventData;
        /// <summary>
        /// Listeners set this to show they processed the event; it starts false.
        /// </summary>
        private bool m_boolHandled;
        /// <summary>
        /// The three times start at 0; no check here that start comes before end or that the
        /// increment is positive.
        /// </summary>
        private double m_doubleStartTime;
        private double m_doubleIncrement;
        private double m_doubleEndTime;

        /// <summary>
        /// Initializes a new instance of the EditStormEventLibrarySettingsEventArgs class.
        /// </summary>
        public EditStormEventLibrarySettingsEventArgs(
            StormEventDataType atypeStormEventData)
        {
            // Only the data type comes from the constructor; the times must be set afterwards.
            m_typeStormEventData = atypeStormEventData;
        }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        public double StartTime
        {
            get { return m_doubleStartTime; }
            set { m_doubleStartTime = value; }
        }

        /// <summary>
        /// Gets or sets the increment time.
        /// </summary>
        public double Increment
        {
            get { return m_doubleIncrement; }
            set { m_doubleIncrement = value; }
        }

        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
        public double EndTime
        {
            get { return m_doubleEndTime; }
            set { m_doubleEndTime = value; }
        }

        /// <summary>
        /// Gets the StormEventDataType.
        /// </summary>
        public StormEventDataType StormEventDataType
        {
            get { return m_typeStormEventData; }
        }

        /// <summary>
        /// Gets or sets if the event arg should be handled.
        /// </summary>
        public bool Handled
        {
            get { return m_boolHandled; }
            set { m_boolHandled = value; }
        }

    } // end class EditStormEventLibrarySettingsEvent
}
