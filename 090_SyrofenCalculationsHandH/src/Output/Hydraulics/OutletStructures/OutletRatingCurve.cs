using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HandH.Output.Hydraulics.OutletStructures
{
    /// <summary>
    /// Standard HH solver's calculated outlet rating curve
    /// </summary>
    public class OutletRatingCurve : IOutletRatingCurve
    {
        private double[] m_elevation;
        private double[] m_flow;
        /// <summary>
        /// Elevation and Flow stay null until set, and their lengths are not checked against each
        /// other.
        /// </summary>
        public OutletRatingCurve()
        {
            // Constructor is needed to satisfy domain object dynamic loading
        }

        public double[] Elevation
        {
            get
            {
                return m_elevation;
            }

            set
            {
                m_elevation = value;
            }
        }

        public double[] Flow
        {
            get
            {
                return m_flow;
            }

            set
            {
                m_flow = value;
            }
        }
    }
}
