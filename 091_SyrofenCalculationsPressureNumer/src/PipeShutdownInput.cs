/*
 * Holds the data for one pipe shutdown: the pipe ID, start time and duration are fixed at
 * construction, while the list of isolation valve IDs can be filled in or replaced later.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public class PipeShutdownInput
    {
        private int m_pipeID;
        private DateTime m_shutdownStartDateTime;
        private int m_shutdownDuration;
        private List<int> m_isolationValveIDs;

        public PipeShutdownInput(int pipeID, DateTime shutdownStartDateTime, int shutdownDuration)
        {
            m_pipeID = pipeID;
            m_shutdownStartDateTime = shutdownStartDateTime;
            m_shutdownDuration = shutdownDuration;
            // The valve list starts empty rather than unset, and the getter returns the live list,
            // so IDs can be added through it without calling the setter.
            m_isolationValveIDs = new List<int>(0);
        }
		
		public int PipeID
		{
			get { return m_pipeID; }
		}
		
		public DateTime ShutdownStartDateTime
		{
			get { return m_shutdownStartDateTime; }
		}
		
		public int ShutdownDuration
		{
			get { return m_shutdownDuration; }
		}
		
		public List<Int32> IsolationValveIDs
		{
			get { return m_isolationValveIDs; }
            set { m_isolationValveIDs = value; }
		}
    }
}
