using System;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Contains information about the EditStormEventSettingsEvent to be passed to the listener code.
    /// </summary>
    public class EditStormEventSettingsEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and read-only afterwards.
        /// </summary>
        private StormEventDataTypeEnum m_typeStormEventData;
        /// <summary>
        /// Listeners set this to show they processed the event; it starts false.
        /// </summary>
        private bool m_boolHandled;
        /// <summary>
        /// Backs StartTime, StepTime and EndTime, which all start at 0; no ordering between them is
        /// checked here.
        /// </summary>
        private double m_doubleOriginalStartTime;
        private double m_doubleOriginalStepTime;
        private double m_doubleOriginalEndTime;

        /// <summary>
        /// Initializes a new instance of the EditStormEventSettingsEventArgs class.
        /// </summary>
        public EditStormEventSettingsEventArgs(StormEventDataTypeEnum atypeStormEventData)
        {
            // Only the data type comes from the constructor; the times must be set afterwards.
            m_typeStormEventData = atypeStormEventData;
        }

        /// <summary>
        /// Gets the StormEventDataType.
        /// </summary>
        public StormEventDataTypeEnum StormEventDataType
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

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        public double StartTime
        {
            get { return m_doubleOriginalStartTime; }
            set { m_doubleOriginalStartTime = value; }
        }

        /// <summary>
        /// Gets or sets the step time.
        /// </summary>
        public double StepTime
        {
            get { return m_doubleOriginalStepTime; }
            set { m_doubleOriginalStepTime = value; }
        }

        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
        public double EndTime
        {
            get { return m_doubleOriginalEndTime; }
            set { m_doubleOriginalEndTime = value; }
        }


    } // end class EditStormEventSettingsEventArgs
}
