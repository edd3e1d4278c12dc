/*
 * Base for one-shot root solvers that stores the function, trial limit and tolerance, and sets eps
 * to 999 so the first loop test passes. Solve does not reset counter, eps or currentGuess, so each
 * instance serves a single solve.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration.Solver
{
    internal abstract class SolverMethodBase
    {
        #region "Constructor"
        public SolverMethodBase(IFunction function, int nTrials, double tol)
        {
            this.tol = tol;
            this.nTrials = nTrials;
            this.function = function;
            eps = 999;
        }
        #endregion

        #region "Methods"
        public abstract double Solve(double target);
        #endregion

        #region "Private Variables"
        protected double target = 0;
        protected double tol;
        protected int nTrials;
        protected int counter;
        protected double currentGuess;
        protected IFunction function;
        protected double eps;
        #endregion
    }
}
