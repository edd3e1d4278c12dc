/*
 * Holds the settings of one lag pump. The ID is fixed by the constructor, and every other value
 * arrives in a single SetLagPumpData call and is read through get-only properties. Until that call
 * runs, the numeric fields read as zero, IsFixedHead as false and the lead pump table as null.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.NumericalEngine 
{
	public class LagPump
	{
		private int m_pumpBatteryID;
        private int m_ID;
        private int m_pumpDefinitionID;
        private int m_controlNodeID;
        private double m_targetHead;
        private double m_targetFlow;
        private int m_pumpDefinitionType;
        private double m_initialRelativeSpeedFactor;
        private double m_maximumRelativeSpeedFactor;
        private double m_horsePower;
        /// <summary>
        /// Keeps the caller's Hashtable itself rather than a copy, so later changes the caller
        /// makes to it are visible through this field.
        /// </summary>
        private System.Collections.Hashtable m_leadPumpControlNodeIDs;
        private bool m_isFixedHead;

        public LagPump(int lagPumpID)
        {
            m_ID = lagPumpID;
        }

        /// <summary>
        /// Overwrites all eleven values together. Calling it again replaces the earlier set in
        /// full, including the lead pump table; only the ID set by the constructor stays.
        /// </summary>
        public void SetLagPumpData(int pumpBatteryID, int pumpDefinitionID, int controlNodeID, double targetHead, double targetFlow, int pumpDefinitionType, 
            double initialRelativeSpeedFactor, double maximumRelativeSpeedFactor, double horsePower, System.Collections.Hashtable leadPumpControlNodeIDs, 
            bool isFixedHead)
        {
            m_pumpBatteryID = pumpBatteryID;
            m_pumpDefinitionID = pumpDefinitionID;
            m_controlNodeID = controlNodeID;
            m_targetHead = targetHead;
            m_targetFlow = targetFlow;
            m_pumpDefinitionType = pumpDefinitionType;
            m_initialRelativeSpeedFactor = initialRelativeSpeedFactor;
            m_maximumRelativeSpeedFactor = maximumRelativeSpeedFactor;
            m_horsePower = horsePower;
            m_leadPumpControlNodeIDs = leadPumpControlNodeIDs;
            m_isFixedHead = isFixedHead;
        }

        public int PumpBatteryID
        {
            get { return m_pumpBatteryID; }
        }

        public int ID
        {
            get { return m_ID; }
        }

        public int PumpDefinitionID
        {
            get { return m_pumpDefinitionID; }
        }

        public int ControlNodeID
        {
            get { return m_controlNodeID; }
        }

        public double TargetHead
        {
            get { return m_targetHead; }
        }

        public double TargetFlow
        {
            get { return m_targetFlow; }
        }

        public int PumpDefinitionType
        {
            get { return m_pumpDefinitionType; }
        }

        public double InitialRelativeSpeedFactor
        {
            get { return m_initialRelativeSpeedFactor; }
        }

        public double MaximumRelativeSpeedFactor
        {
            get { return m_maximumRelativeSpeedFactor; }
        }

        public double HorsePower
        {
            get { return m_horsePower; }
        }

        public bool IsFixedHead
        {
            get { return m_isFixedHead; }
        }
	}
}
