/*
 * Wraps one GreenAndAmpt instance behind IHGreenAndAmpt. Initialize builds it on the first call
 * only, so later calls keep the original parameters, and Initialize must run before Compute, which
 * forwards each step's rainfall to that instance.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration.GreenAmpt
{
    public class HGreenAndAmpt : IHGreenAndAmpt
    {
        #region "Constructor"
        public HGreenAndAmpt()
        { }

        public void Initialize(double ia, double timeIncrement, double ks, double psi, double md)
        {
            if (implementation == null)
                implementation = new GreenAndAmpt(ia, timeIncrement, ks, psi, md);
        }
        #endregion

        #region "Methods"
        public double Compute(double incP)
        {
            return implementation.Compute(incP);
        }
        #endregion

        #region "Private Variables"
        private GreenAndAmpt implementation;
        #endregion
    }
}
