/*
 * Holds one power outage: its start time and duration are fixed at construction, and the list of
 * affected element IDs can be filled in or replaced afterwards.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public class PowerOutageInput
    {
        private DateTime m_outageStartDateTime;
        private int m_outageDuration;
        private List<int> m_outageElementIDs;

        public PowerOutageInput(DateTime outageStartDateTime, int outageDuration)
        {
            m_outageStartDateTime = outageStartDateTime;
            m_outageDuration = outageDuration;
            // Starts as an empty list, so callers can add IDs through the getter without assigning
            // a list first.
            m_outageElementIDs = new List<int>(0);
        }
		
		public DateTime OutageStartDateTime
		{
			get { return m_outageStartDateTime; }
		}
		
		public int OutageDuration
		{
			get { return m_outageDuration; }
		}
		
		public List<Int32> OutageElementIDs
		{
			get { return m_outageElementIDs; }
            set { m_outageElementIDs = value; }
		}
    }
}
