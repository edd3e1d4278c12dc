/*
 * Shared state for step-by-step infiltration models: the initial abstraction Ia, which Horton
 * draws down as excess fills it, the running total infiltration used by Green-Ampt, the step
 * length, and a flag for when Ia is used up.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration
{
    public abstract class InfiltrationBase
    {
        #region "Constructors"
        public InfiltrationBase(double ia, double timeIncrement)
        {
            Ia = ia;
            TimeIncrement = timeIncrement;
            IaExceeded = false;
            TotalInfiltration = 0;
        }
        #endregion

        #region "Boilerplate Properties"
        public double Ia { get; set; }
        public double TotalInfiltration { get; set; }
        public double TimeIncrement { get; set; }
        public bool IaExceeded { get; set; }
        #endregion
    }
}
