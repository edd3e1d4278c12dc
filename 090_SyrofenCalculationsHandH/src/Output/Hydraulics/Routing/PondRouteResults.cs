/*
 * Holds the results of routing flow through a pond: parallel arrays of elevation, outflow and
 * volume, the outlet's rating curve, and control-structure data. Each property stores and returns
 * the very reference it was given, so arrays are shared with the caller rather than copied.
 * Nothing here checks that the three arrays have matching lengths or are set at all.
 */
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HandH.Output.Hydraulics.Routing
{
    /// <summary>
    /// Standard hydrology hydraulics solver's calculated results for the pond routing feature
    /// </summary>
    public class PondRouteResults : IPondRouteResults
    {
        private double[] m_elevation;
        private double[] m_outflow;
        private double[] m_volume;
        private IOutletRatingCurve m_ratingCurve;
        /// <summary>
        /// Kept as an int rather than a bool; this class gives its values no meaning and passes
        /// them through unchanged.
        /// </summary>
        private int m_intHasControlStructure;
        private double m_doubleControlInvert;

        /// <summary>
        /// Leaves every field at its default until set: arrays and rating curve null, flag and
        /// invert zero.
        /// </summary>
        public PondRouteResults()
        {
            // constructor is needed to satisfy domain object dynamic loading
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

        public double[] Outflow
        {
            get
            {
                return m_outflow;
            }

            set
            {
                m_outflow = value;
            }
        }

        public double[] Volume
        {
            get
            {
                return m_volume;
            }

            set
            {
                m_volume = value;
            }
        }

        public IOutletRatingCurve OutletRatingCurve
        {
            get
            {
                return m_ratingCurve;
            }

            set
            {
                m_ratingCurve = value;
            }
        }

        public int HasControlStructure
        {
            get
            {
                return m_intHasControlStructure;
            }

            set
            {
                m_intHasControlStructure = value;
            }
        }

        public double ControlInvert
        {
            get
            {
                return m_doubleControlInvert;
            }

            set
            {
                m_doubleControlInvert = value;
            }
        }
    
    }
}
