/*
 * Gives rating elements a current solve-for choice and a set of calculation options. The
 * constructor fills the options with the default grate flow option, a fixed kinematic viscosity,
 * and the CALTRANS side-flow flag turned off.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Domain.RatingElements
{
    public class RatingElementBase : IRatingElement
    {
        protected WorksheetSolveFor m_CurrentSolveFor;
        protected FlowMasterCalcOptions m_CalcOptions;

        public RatingElementBase()
        {
            m_CalcOptions = new FlowMasterCalcOptions();
            m_CalcOptions.GrateFlowOption = default(Syrofen.Hydraulics.InletElements.GrateFlowOption);
            m_CalcOptions.KinematicViscosity = 1.08037365e-05;
            m_CalcOptions.CALTRANS_NeglectGutterCrossSlopeForSideFlow = false;
        }

        public WorksheetSolveFor CurrentSolveFor
        {
            get { return m_CurrentSolveFor; }
            set { m_CurrentSolveFor = value; }
        }

        public FlowMasterCalcOptions CalcOptions
        {
            // Returns a copy of the struct, so setting a property on the result leaves the stored
            // options unchanged.
            get { return m_CalcOptions; }
        }
    }
}
