/*
 * Records which hydrants carry a lateral loss and converts hydrant node IDs to and from fake IDs
 * by adding or subtracting fixed offsets.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.NumericalEngine 
{
    public partial class HydrantInfo
    {
        private System.Collections.Hashtable m_hydrantsWithLateralLoss;

        public HydrantInfo(int hydrantCount)
        {
            // Used as a set keyed by hydrant ID and presized for hydrantCount.
            m_hydrantsWithLateralLoss = new System.Collections.Hashtable(hydrantCount);
        }

        public void AddHydrantWithLateralLoss(int hydrantID)
        {
            // Hashtable.Add throws ArgumentException when the same hydrant is added twice.
            m_hydrantsWithLateralLoss.Add(hydrantID, null);
        }

        public int GetHydrantWithLateralLossCount()
        {
            return m_hydrantsWithLateralLoss.Count;
        }

        public int GetFakeHydrantNodeIDForHydrantNodeID(int hydrantNodeID)
        {
            return (hydrantNodeID + 1631655765);
        }

        public int GetHydrantNodeIDForFakeHydrantNodeID(int fakeHydrantNodeID)
        {
            // IDs not above the offset are returned unchanged, so real hydrant node IDs pass
            // through. Example: 42 maps to 1631655807 and back to 42, and 42 given directly also
            // returns 42.
            if (fakeHydrantNodeID > 1631655765)
                return (fakeHydrantNodeID - 1631655765);
            else
                return fakeHydrantNodeID;
        }

        public bool GetIsHydrantNodeWithFakeLateral(int nodeID)
        {
            return m_hydrantsWithLateralLoss.Contains(nodeID);
        }

        public int GetHydrantIDForFakeLateralID(int fakeLateralID)
        {
            // Subtracts a separate offset with no range check, so any input produces a result.
            return (fakeLateralID - 1581655765);
        }
    }
}
