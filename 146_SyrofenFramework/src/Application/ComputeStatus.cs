/*
 * Mutable holder pairing a scenario's computation status with a timestamp. Both values are set in
 * the constructor and can be replaced through the setters without any check.
 */
using System;

namespace Syrofen.Framework.Application
{
    public class ComputeStatus
    {
        private System.DateTime m_timeStamp;
        private ScenarioComputeStatus m_status;

        public ComputeStatus(System.DateTime dateTimeStamp, ScenarioComputeStatus status)
        {
            m_timeStamp = dateTimeStamp;
            m_status = status;
        }

        /// <summary>
        /// Time of last state change.
        /// </summary>
        public DateTime TimeStamp
        {
            get { return m_timeStamp; }
            set { m_timeStamp = value; }
        }

        /// <summary>
        /// Current computation status of scenario.
        /// </summary>
        public ScenarioComputeStatus Status
        {
            get { return m_status; }
            set { m_status = value; }
        }
    }
}
