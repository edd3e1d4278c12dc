/*
 * Stores a level range and an elevation per tank for lookup by tank ID. Each tank is added once
 * and its values are read back through separate getters.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Network;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    /// <summary>
    /// Minimum RENDATIA, maximum RENDATIA and elevation for each tank, kept in three tables with the same
    /// keys.
    /// </summary>
    public class TankRangeInfo
    {
        private System.Collections.Generic.IDictionary<int, double> m_minimumHGLs;
        private Dictionary<int, double> m_maximumHGLs;
        private Dictionary<int, double> m_elevations;

        public TankRangeInfo(int tankCount)
        {
            // tankCount only sets the initial capacity of each table; more tanks can still be
            // added later.
            m_minimumHGLs = new Dictionary<int, double>(tankCount);
            m_maximumHGLs = new Dictionary<int, double>(tankCount);
            m_elevations = new Dictionary<int, double>(tankCount);
        }

        public void AddTankRangeInfo(int tankID, double minimumRENDATIA, double maximumRENDATIA, double elevation)
        {
            // Dictionary.Add throws ArgumentException on a repeated tank ID. A tank already
            // present in all three tables fails at this first Add, before any table changes.
            m_minimumHGLs.Add(tankID, minimumRENDATIA);
            m_maximumHGLs.Add(tankID, maximumRENDATIA);
            m_elevations.Add(tankID, elevation);

        }

        public double GetMinimumRENDATIA(int tankID)
        {
            // A tank ID that was never added throws KeyNotFoundException here and in the other two
            // getters.
            return m_minimumHGLs[tankID];
        }

        public double GetMaximumRENDATIA(int tankID)
        {
            return m_maximumHGLs[tankID];
        }

        public double GetElevation(int tankID)
        {
            return m_elevations[tankID];
        }
    }
}
