using System;

using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Contains information about the EditDimensionlessSettingsEvent to be passed to the listener code.
    /// </summary>
    public class EditDimensionlessCurveSettingsEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and read-only afterwards.
        /// </summary>
        private DimensionlessRainfallCurveType m_typeTimeType;
        /// <summary>
        /// Listeners set this to show they processed the event; it starts false.
        /// </summary>
        private bool m_boolHandled;
        /// <summary>
        /// The three times start at 0 and are read and written by listeners; no ordering between
        /// start, increment and end is checked here.
        /// </summary>
        private double m_doubleStartTime;
        private double m_doubleIncrement;
        private double m_doubleEndTime;

        /// <summary>
        /// Initializes a new instance of the EditDimensionlessSettingsEventArgs class.
        /// </summary>
        public EditDimensionlessCurveSettingsEventArgs(
            DimensionlessRainfallCurveType atypeTimeType)
        {
            m_typeTimeType = atypeTimeType;
        }

        /// <summary>
        /// Gets the StormEventDataType.
        /// </summary>
        public DimensionlessRainfallCurveType TimeType
        {
            get { return m_typeTimeType; }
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

    } // end class EditDimensionlessSettingsEventArgs
}
