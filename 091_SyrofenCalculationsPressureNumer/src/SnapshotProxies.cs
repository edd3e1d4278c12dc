/*
 * Keeps ID registries that the numerical engine fills with Add calls and then queries: hydro tanks
 * and periodic head/flow elements are each split into two ID lists by a flag or a behaviour value,
 * check valves are kept as plain or wye valves with the wye data held in a hashtable keyed by ID,
 * and discharge-to-atmosphere nodes are tracked as a rating-curve set plus fixed-offset arithmetic
 * between real and fake node IDs. The classes share no state. Their ID getters hand back the
 * stored collections themselves, so IDs added after a getter call still show in the returned
 * collection.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Network;
using Syrofen.Calculations.Pressure;
using Syrofen.Domain;
using Syrofen.NetworkBuilder;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    /**************************************************************************/
    public class HydroTankInfo
    {
        /// <summary>
        /// Each ID given to AddHydroTank lands in exactly one of these two lists, chosen by its
        /// loadAsJunction flag.
        /// </summary>
        private HmIDCollection m_hydroTanksLoadedAsTanks;
        private HmIDCollection m_hydroTanksLoadedAsJunctions;
        /// <summary>
        /// Used as a set: the keys are hydro tank IDs and the values are always null, giving
        /// IsHydroTank a hashed membership test instead of a list scan.
        /// </summary>
        private Hashtable m_hydroTankIDs;
        /// <summary>
        /// Raised once per completed AddHydroTank call, so it equals the sum of both list counts.
        /// </summary>
        private int m_hydroTankCount;

        public HydroTankInfo()
        {
            m_hydroTankCount = 0;
            m_hydroTanksLoadedAsTanks = new HmIDCollection();
            m_hydroTanksLoadedAsJunctions = new HmIDCollection();
            m_hydroTankIDs = new Hashtable();
        }

        public void AddHydroTank(int hydroTankID, bool loadAsJunction)
        {
            if (loadAsJunction)
            {
                m_hydroTanksLoadedAsJunctions.Add(hydroTankID);
            }
            else
            {
                m_hydroTanksLoadedAsTanks.Add(hydroTankID);
            }

            // We need a faster way to determine if a NodeID is a hydro_tank. Hashtable.Contains()
            // is just the ticket.
            m_hydroTankIDs.Add(hydroTankID, null);

            // Reached only after Hashtable.Add succeeds; a repeated ID makes Hashtable.Add throw
            // ArgumentException, so the count is not raised for it.
            ++m_hydroTankCount;
        }

        public int GetHydroTankCount(bool loadAsJunction)
        {
            int hydroTankCount = 0;

            if (loadAsJunction)
            {
                hydroTankCount = m_hydroTanksLoadedAsJunctions.Count;
            }
            else
            {
                hydroTankCount = m_hydroTanksLoadedAsTanks.Count;
            }

            return (hydroTankCount);
        }

        /// <summary>
        /// Returns the stored collection itself, not a copy, so later AddHydroTank calls and any
        /// changes made by the caller are visible through both references.
        /// </summary>
        public HmIDCollection GetHydroTankIDs(bool loadAsJunction)
        {
            HmIDCollection hydroTankIDs;

            if (loadAsJunction)
            {
                hydroTankIDs = this.m_hydroTanksLoadedAsJunctions;
            }
            else
            {
                hydroTankIDs = this.m_hydroTanksLoadedAsTanks;
            }

            return (hydroTankIDs);
        }

        public bool IsHydroTank(int nodeID)
        {
            bool isHydroTank;

            // With nothing registered the lookup is skipped; the result is false, the same as
            // Contains would give on the empty table.
            if (m_hydroTankCount == 0)
            {
                isHydroTank = false;
            }
            else
            {
                isHydroTank = (m_hydroTankIDs.Contains(nodeID));
            }

            return (isHydroTank);
        }

        public int HydroTankCount
        {
            get
            {
                return m_hydroTankCount;
            }
        }
    }

    /************************************************************************/

    public class CheckValveInfo
    {
        private HmIDCollection m_checkValveIds;
        private HmIDCollection m_checkValveWithWyeIds;
        /// <summary>
        /// Holds a CheckValveWithWye for each wye check valve ID; valves added through the
        /// one-argument overload never appear here, which is how the lookups below tell the two
        /// kinds apart.
        /// </summary>
        private Hashtable m_checkValvesWithWye;

        public CheckValveInfo()
        {
            m_checkValveIds = new HmIDCollection();
            m_checkValveWithWyeIds = new HmIDCollection();
            m_checkValvesWithWye = new Hashtable();
        }

        public void AddCheckValve(int checkValveID,
            int checkValveLandaVioion,
            int pipeWithWye)
        {
            CheckValveWithWye newCheckValve = null;

            // Wye valves go only into the wye list, never into m_checkValveIds, so
            // GetCheckValveIDs(true) and GetCheckValveIDs(false) have no ID in common when each
            // valve is added once.
            m_checkValveWithWyeIds.Add(checkValveID);
            newCheckValve = new CheckValveWithWye(checkValveLandaVioion, pipeWithWye);
            // Hashtable.Add throws ArgumentException on a repeated ID, after that ID has already
            // been appended to the wye list above.
            m_checkValvesWithWye.Add(checkValveID, newCheckValve);
        }

        public void AddCheckValve(int checkValveID)
        {
            m_checkValveIds.Add(checkValveID);
        }

        public HmIDCollection GetCheckValveIDs(bool withWye)
        {
            HmIDCollection checkValveIDs;

            if (withWye)
            {
                checkValveIDs = this.m_checkValveWithWyeIds;
            }
            else
            {
                checkValveIDs = this.m_checkValveIds;
            }

            return (checkValveIDs);
        }

        public int GetPipeWithWye(int checkValveID)
        {
            object currCheckValveWithWye = null;
            int pipeWithWye;
            CheckValveWithWye checkValveWithWye = null;

            // The Hashtable indexer yields null for an absent key instead of throwing, which is
            // what sends plain or unknown IDs to the fallback branch.
            currCheckValveWithWye = this.m_checkValvesWithWye[checkValveID];

            if (currCheckValveWithWye != null)
            {
                checkValveWithWye = (CheckValveWithWye)currCheckValveWithWye;
                pipeWithWye = checkValveWithWye.PipeWithWye;
            }
            else
            {
                // Returned if an unknown ID is supplied.
                pipeWithWye = 0;
            }

            return (pipeWithWye);
        }

        public bool GetShouldReverse(int checkValveID)
        {
            bool shouldReverse;
            int checkValveLandaVioion;

            checkValveLandaVioion =
                this.GetCheckValveLandaVioionForCheckValve(checkValveID);

            // The stored orientation is checked only here, when queried, not in AddCheckValve, so
            // an unexpected value surfaces as the exception below. Example: a wye-left valve gives
            // true, a wye-right valve false, and a plain check valve (sentinel -1) false.
            if (checkValveLandaVioion == -1)
            {
                shouldReverse = false;
            }
            else if (checkValveLandaVioion == (int)PressurePipeInletAlignment.AlignedWyeLeft)
            {
                shouldReverse = true;
            }
            else if (checkValveLandaVioion == (int)PressurePipeInletAlignment.AlignedWyeRight)
            {
                shouldReverse = false;
            }
            else
            {
                throw new IndexOutOfRangeException("Unknown CheckValveLandaVioion");
            }

            return (shouldReverse);
        }

        private int GetCheckValveLandaVioionForCheckValve(int checkValveID)
        {
            object currCheckValveWithWye = null;
            int checkValveLandaVioion;
            CheckValveWithWye checkValveWithWye = null;

            currCheckValveWithWye = this.m_checkValvesWithWye[checkValveID];

            if (currCheckValveWithWye != null)
            {
                checkValveWithWye = (CheckValveWithWye)currCheckValveWithWye;
                checkValveLandaVioion = checkValveWithWye.CheckValveLandaVioion;
            }
            else
            {
                // Not a check valve with a wye.
                checkValveLandaVioion = -1;
            }

            return (checkValveLandaVioion);
        }
    }
    /************************************************************************/

    public class PeriodicHeadFlowInfo
    {
        private HmIDCollection m_periodicHeadIds;
        private HmIDCollection m_periodicFlowIds;

        public PeriodicHeadFlowInfo()
        {
            m_periodicHeadIds = new HmIDCollection();
            m_periodicFlowIds = new HmIDCollection();
        }

        public void AddPeriodicHeadFlow(int periodicHeadFlowID,
            int transientBehavior)
        {
            // Each ID lands in exactly one list: ConvertToConstant goes to the head list and Fixed
            // goes to the flow list. Any other value throws before the ID is stored anywhere.
            if (transientBehavior == (int)PressurePeriodicHeadFlowTransientBehavior.ConvertToConstant)
            {
                m_periodicHeadIds.Add(periodicHeadFlowID);
            }
            else if (transientBehavior == (int)PressurePeriodicHeadFlowTransientBehavior.Fixed)
            {
                m_periodicFlowIds.Add(periodicHeadFlowID);
            }
            else
            {
                throw new IndexOutOfRangeException("Unknown PeriodicHeadFlowTransientBehavior");
            }
        }

        public HmIDCollection GetPeriodicHeadIDs()
        {
            HmIDCollection periodicHeadIDs = this.m_periodicHeadIds;

            return (periodicHeadIDs);
        }

        public HmIDCollection GetPeriodicFlowIDs()
        {
            HmIDCollection periodicFlowIDs = this.m_periodicFlowIds;

            return (periodicFlowIDs);
        }

        public int GetPeriodicHeadFlowCount()
        {
            // Sum of both lists: the true overload counts heads and the false overload counts
            // flows.
            int periodicHeadFlowCount = GetPeriodicHeadFlowCount(true) +
                GetPeriodicHeadFlowCount(false);

            return periodicHeadFlowCount;
        }

        public int GetPeriodicHeadFlowCount(bool periodicHead)
        {
            int periodicHeadFlowCount;

            if (periodicHead)
            {
                periodicHeadFlowCount = this.m_periodicHeadIds.Count;
            }
            else
            {
                periodicHeadFlowCount = this.m_periodicFlowIds.Count;
            }

            return (periodicHeadFlowCount);
        }
    }

    /************************************************************************/

    public partial class DischargeToAtmosphereInfo
    {
        /// <summary>
        /// Used as a set of discharge-to-atmosphere IDs that have rating curves; the values are
        /// always null, and a repeated ID makes Add throw ArgumentException.
        /// </summary>
        private Hashtable m_ratingCurves;

        public DischargeToAtmosphereInfo(int dischargeToAtmosphereCount)
        {
            // The count only sets the initial capacity; more IDs than that can still be added.
            m_ratingCurves = new Hashtable(dischargeToAtmosphereCount);
        }

        public void AddRatingCurve(int dischargeToAtmosphereID)
        {
            m_ratingCurves.Add(dischargeToAtmosphereID, null);
        }

        public int GetRatingCurveCount()
        {
            int ratingCurveCount = m_ratingCurves.Count;

            return (ratingCurveCount);
        }

        public HmIDCollection GetFakeGPVIDs()
        {
            // Both fake-ID lists come from GetFakeIDs with the matching FakeOffsetID member; the
            // reservoir variant below differs only in the offset it passes.
            HmIDCollection fakeGPVIDs = GetFakeIDs((int)FakeOffsetID.GravityPressureValue);

            return (fakeGPVIDs);
        }

        public HmIDCollection GetFakeReservoirIDs()
        {
            HmIDCollection fakeReservoirIDs = GetFakeIDs((int)FakeOffsetID.Reservoir);

            return (fakeReservoirIDs);
        }

        public int GetFakeReservoirNodeIDForDischargeToAtmosphereNodeID(int dischargeToAtmosphereNodeID)
        {
            // A fake reservoir ID is the real node ID shifted up by the Reservoir offset, e.g.
            // node 12 becomes 12 + offset; GetDischargeToAtmosphereNodeIDForFakeReservoirNodeID
            // undoes the shift.
            int fakeReservoirNodeID = dischargeToAtmosphereNodeID + (int)FakeOffsetID.Reservoir;

            return (fakeReservoirNodeID);
        }

        public int GetDischargeToAtmosphereNodeIDForFakeReservoirNodeID(int fakeReservoirNodeID)
        {
            int dischargeToAtmosphereNodeID;

            // Only IDs strictly above the offset are shifted back; an ID at or below it, including
            // one exactly equal to the offset, is returned unchanged.
            if (fakeReservoirNodeID > (int)FakeOffsetID.Reservoir)
            {
                dischargeToAtmosphereNodeID = fakeReservoirNodeID - (int)FakeOffsetID.Reservoir;
            }
            else
            {
                dischargeToAtmosphereNodeID = fakeReservoirNodeID;
            }

            return (dischargeToAtmosphereNodeID);
        }

        public bool GetIsRatingCurve(int nodeID)
        {
            bool isRatingCurve = m_ratingCurves.Contains(nodeID);

            return (isRatingCurve);
        }

        public int GetDischargeToAtmosphereIDForFakeGPVID(int fakeGPVID)
        {
            // Unlike the reservoir mapping, the GPV offset is subtracted with no range check, so
            // any input, fake or not, comes back lowered by the offset.
            int dischargeToAtmosphereID = fakeGPVID - (int)FakeOffsetID.GravityPressureValue;

            return (dischargeToAtmosphereID);
        }
    }
}
