/*
 * Keeps a TopFillTank per tank ID and derives the fake network elements each tank needs. Each tank
 * gets one fake pipe and two fake junctions, plus a third junction when it is both top-fill and
 * throttling. Top-fill tanks get a fake PSV and throttling tanks a fake TCV. Each fake ID is the
 * tank ID plus a fixed offset per element kind, and inverse methods subtract it. The count and ID
 * methods apply the same conditions, so each ID collection is presized to its count. Both are
 * recomputed from the tank flags on every call, so set the flags first.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public class TopFillTankInfo
    {
        /// <summary>
        /// Maps tank ID to its TopFillTank. Dictionary enumeration order is not defined, so the
        /// order of IDs in the returned collections is not fixed.
        /// </summary>
        private Dictionary<int, TopFillTank> m_topFillTanks;

        public TopFillTankInfo()
        {
            m_topFillTanks = new Dictionary<int, TopFillTank>();
        }

        /// <summary>
        /// Creates the tank with only its inlet pipe. The flags, invert level and throttling data
        /// are set later on the object returned by GetTopFillTank. Adding the same tank ID twice
        /// throws ArgumentException.
        /// </summary>
        public void AddTopFillTank(int tankID, int inletPipe)
        {
            TopFillTank topFillTank = null;
            topFillTank = new TopFillTank(inletPipe);
            m_topFillTanks.Add(tankID, topFillTank);
        }

        public TopFillTank GetTopFillTank(int tankID)
        {
            // Throws KeyNotFoundException for a tank that was never added; GetIsTopFillTank can
            // test for it first.
            return m_topFillTanks[tankID];
        }

        public bool GetIsTopFillTank(int tankID)
        {
            return m_topFillTanks.ContainsKey(tankID);
        }

        /// <summary>
        /// Counts entries by iterating, giving one fake pipe per tank; the result equals the
        /// dictionary's Count.
        /// </summary>
        public int GetFakePipeCount()
        {            
            int tankCount = 0;
            foreach (KeyValuePair<int, TopFillTank> kvp in m_topFillTanks)
            {
                tankCount += 1;
            }
            return tankCount;
        }

        /// <summary>
        /// Example: a tank that is top-fill and throttling plus a tank that is only top-fill give 3
        /// + 2 = 5 junctions.
        /// </summary>
        public int GetFakeJunctionCount()
        {            
            TopFillTank topFillTank = null;
            int junctionCount = 0;
            foreach (KeyValuePair<int, TopFillTank> kvp in m_topFillTanks)
            {
                topFillTank = kvp.Value;
                if (topFillTank.IsTopFill && topFillTank.IsThrottling)
                    junctionCount += 3;
                else
                    junctionCount += 2;
            }
            return junctionCount;
        }

        /// <summary>
        /// Counts throttling tanks whether or not they are also top-fill.
        /// </summary>
        public int GetFakeTCVCount()
        {
            TopFillTank topFillTank = null;
            int tcvCount = 0;
            foreach (KeyValuePair<int, TopFillTank> kvp in m_topFillTanks)
            {
                topFillTank = kvp.Value;
                if (topFillTank.IsThrottling)
                    tcvCount++;
            }
            return tcvCount;
        }

        /// <summary>
        /// Counts top-fill tanks whether or not they also throttle.
        /// </summary>
        public int GetFakePSVCount()
        {
            TopFillTank topFillTank = null;
            int psvCount = 0;
            foreach (KeyValuePair<int, TopFillTank> kvp in m_topFillTanks)
            {
                topFillTank = kvp.Value;
                if (topFillTank.IsTopFill)
                    psvCount++;
            }
            return psvCount;
        }

        public Syrofen.Support.Support.HmIDCollection GetFakePipeIDs()
        {            
            Syrofen.Support.Support.HmIDCollection fakePipeIDs = null;
            fakePipeIDs = new Syrofen.Support.Support.HmIDCollection(GetFakePipeCount());
            foreach (KeyValuePair<int, TopFillTank> kvp in m_topFillTanks)
            {
                fakePipeIDs.Add(GetFakePipeIDForTankID(kvp.Key));
            }
            return fakePipeIDs;
        }

        public Syrofen.Support.Support.HmIDCollection GetFakePSVIDs()
        {            
            Syrofen.Support.Support.HmIDCollection fakePSVIDs = null;
            TopFillTank topFillTank = null;
            fakePSVIDs = new Syrofen.Support.Support.HmIDCollection(GetFakePSVCount());
            foreach (KeyValuePair<int, TopFillTank> kvp in m_topFillTanks)
            {
                topFillTank = kvp.Value;
                if (topFillTank.IsTopFill)
                    fakePSVIDs.Add(GetFakePSVIDForTankID(kvp.Key));
            }
            return fakePSVIDs;
        }

        public Syrofen.Support.Support.HmIDCollection GetFakeTCVIDs()
        {            
            Syrofen.Support.Support.HmIDCollection tcvIDs = null;
            TopFillTank topFillTank = null;
            tcvIDs = new Syrofen.Support.Support.HmIDCollection(GetFakeTCVCount());
            foreach (KeyValuePair<int, TopFillTank> kvp in m_topFillTanks)
            {
                topFillTank = kvp.Value;
                if (topFillTank.IsThrottling)
                    tcvIDs.Add(GetFakeTCVIDForTankID(kvp.Key));
            }
            return tcvIDs;
        }

        public Syrofen.Support.Support.HmIDCollection GetFakeJunctionIDs()
        {            
            TopFillTank topFillTank = null;
            Syrofen.Support.Support.HmIDCollection fakeJunctionIDs = null;
            fakeJunctionIDs = new Syrofen.Support.Support.HmIDCollection(GetFakeJunctionCount());
            foreach (KeyValuePair<int, TopFillTank> kvp in m_topFillTanks)
            {
                topFillTank = kvp.Value;
                // IDs are added tank by tank (N1, then N2, then N3 when present), using the same
                // condition as GetFakeJunctionCount.
                fakeJunctionIDs.Add(GetFakeNodeN1IDForTankID(kvp.Key));
                fakeJunctionIDs.Add(GetFakeNodeN2IDForTankID(kvp.Key));
                if (topFillTank.IsTopFill && topFillTank.IsThrottling)
                    fakeJunctionIDs.Add(GetFakeNodeN3IDForTankID(kvp.Key));
            }
            return fakeJunctionIDs;
        }

        /// <summary>
        /// Tank 9 gives fake pipe 9 + 1871655765 = 1871655774. GetTankIDForFakePipeID subtracts the
        /// same offset without checking its input.
        /// </summary>
        public int GetFakePipeIDForTankID(int tankID)
        {
            return (tankID + 1871655765);
        }

        public int GetTankIDForFakePipeID(int fakePipeID)
        {
            return (fakePipeID - 1871655765);
        }

        public int GetFakeNodeN1IDForTankID(int tankID)
        {
            return (tankID + 1901655765);
        }

        public int GetFakeNodeN2IDForTankID(int tankID)
        {
            return (tankID + 1911655765);
        }

        public int GetFakeNodeN3IDForTankID(int tankID)
        {
            return (tankID + 1921655765);
        }

        public int GetTankIDForFakeJunctionID(int fakeJunctionID)
        {
            // Checks the N3 band, then N2, and otherwise treats the ID as N1. Example: tank 9's N2
            // ID 1911655774 exceeds 1911655765 but not 1921655765, giving 9. This works for tank
            // IDs from 1 to 10,000,000. Inputs at or below the N1 offset give zero or a negative
            // result rather than an error.
            if (fakeJunctionID > 1921655765) {return fakeJunctionID - 1921655765;
            } else if (fakeJunctionID > 1911655765) {return fakeJunctionID - 1911655765;}
            return fakeJunctionID - 1901655765;
        }

        /// <summary>
        /// PSV and TCV IDs each use their own offset and are reversed by a plain subtraction.
        /// </summary>
        public int GetFakePSVIDForTankID(int tankID)
        {
            return (tankID + 1881655765);
        }

        public int GetTankIDForFakePSVID(int fakePSVID)
        {
            return (fakePSVID - 1881655765);
        }

        public int GetFakeTCVIDForTankID(int tankID)
        {
            return (tankID + 1891655765);
        }

        public int GetTankIDForFakeTCVID(int fakeTCVID)
        {
            return (fakeTCVID - 1891655765);
        }

        /// <summary>
        /// N1 and N2 get the tank's invert level and the optional N3 gets 0. It uses the same
        /// condition as GetFakeJunctionIDs, so every fake junction ID gets an elevation.
        /// </summary>
        public void AddFakeNodeElevationsTo(Syrofen.Support.Support.IHmIDToDoubleDictionary elevations)
        {
            TopFillTank topFillTank = null;
            foreach (KeyValuePair<int, TopFillTank> kvp in m_topFillTanks)
            {
                topFillTank = kvp.Value;
                elevations.Add(GetFakeNodeN1IDForTankID(kvp.Key), topFillTank.InvertLevel);
                elevations.Add(GetFakeNodeN2IDForTankID(kvp.Key), topFillTank.InvertLevel);
                if (topFillTank.IsTopFill && topFillTank.IsThrottling)
                    elevations.Add(GetFakeNodeN3IDForTankID(kvp.Key), 0);
            }
        }

        /// <summary>
        /// This check and the next one read each tank's ConnectedPipes, so they belong after those
        /// lists are filled. Before that, both report every tank.
        /// </summary>
        public List<int> GetTankIDsThatFailMinimumPipesConnected()
        {            
            TopFillTank topFillTank = null;
            List<int> tankIDs = null;
            tankIDs = new List<int>();
            foreach (KeyValuePair<int, TopFillTank> kvp in m_topFillTanks)
            {
                topFillTank = kvp.Value;
                if (!topFillTank.SufficientNumberOfPipesConnected)
                    tankIDs.Add(kvp.Key);
            }
            return tankIDs;
        }

        /// <summary>
        /// Lists tanks whose ConnectedPipes does not contain their own inlet pipe ID.
        /// </summary>
        public List<int> GetTankIDsWhoseInletPipeIsNotConnectedToTheTank()
        {            
            TopFillTank topFillTank = null;
            List<int> tankIDs = null;
            tankIDs = new List<int>();
            foreach (KeyValuePair<int, TopFillTank> kvp in m_topFillTanks)
            {
                topFillTank = kvp.Value;
                if (!topFillTank.IsInletPipeConnectedToTank)
                    tankIDs.Add(kvp.Key);
            }
            return tankIDs;
        }
    }
}
