/*
 * Sorts surge tank IDs into two lists according to whether each tank is loaded as a junction or as
 * a tank. It can report the count of either list or both combined, and it hands out the stored
 * lists themselves.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.Pressure;
using Syrofen.NetworkBuilder;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    /// <summary>
    /// The <see cref="SurgeTankInfo"/> class encapsulates finding and storing IDs of surge tanks
    /// </summary>
    public class SurgeTankInfo
    {
        /// <summary>
        /// Each ID given to AddSurgeTank lands in exactly one of these two lists, chosen by its
        /// loadAsJunction flag.
        /// </summary>
        private HmIDCollection m_surgeTanksLoadedAsTanks;
        private HmIDCollection m_surgeTanksLoadedAsJunctions;


        public SurgeTankInfo()
        {
            m_surgeTanksLoadedAsTanks = new HmIDCollection();
            m_surgeTanksLoadedAsJunctions = new HmIDCollection();
        }

        public void AddSurgeTank(int surgeTankID, bool loadAsJunction)
        {
            if (loadAsJunction)
            {
                m_surgeTanksLoadedAsJunctions.Add(surgeTankID);
            }
            else
            {
                m_surgeTanksLoadedAsTanks.Add(surgeTankID);
            }
        }

        public int GetSurgeTankCount()
        {
            // Adds the counts of tanks loaded as tanks (false) and as junctions (true).
            int surgeTankCount = GetSurgeTankCount(false) + GetSurgeTankCount(true);
            return surgeTankCount; 
        }

        public int GetSurgeTankCount(bool loadAsJunction)
        {
            int surgeTankCount = 0;

            if (loadAsJunction)
            {
                surgeTankCount = m_surgeTanksLoadedAsJunctions.Count;
            }
            else
            {
                surgeTankCount = m_surgeTanksLoadedAsTanks.Count;
            }

            return surgeTankCount;
        }
        
        /// <summary>
        /// Returns the stored list, not a copy, so later AddSurgeTank calls show up in the returned
        /// collection.
        /// </summary>
        public HmIDCollection GetSurgeTankIDs(bool loadAsJunction)
        {
            HmIDCollection surgeTankIDs;

            if (loadAsJunction)
            {
                surgeTankIDs = this.m_surgeTanksLoadedAsJunctions;
            }
            else
            {
                surgeTankIDs = this.m_surgeTanksLoadedAsTanks;
            }

            return surgeTankIDs;
        }

    }


}
