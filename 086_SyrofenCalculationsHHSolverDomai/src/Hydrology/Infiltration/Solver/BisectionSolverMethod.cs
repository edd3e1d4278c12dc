/*
 * Finds the x at which SolveForY(x) equals a target by repeatedly halving a bracket. It stops when
 * the miss is within tolerance or after nTrials+1 passes, and returns the last midpoint.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration.Solver
{
    internal class BisectionSolverMethod : SolverMethodBase
    {
        #region "Constructor"
        public BisectionSolverMethod(IFunction function, int nTrials, double tolerance, double upper, double lower)
            : base(function, nTrials, tolerance)
        {
            this.upper = upper;
            this.lower = lower;
        }
        #endregion

        #region "Methods"
        public override double Solve(double target)
        {
            while (Math.Abs(eps) > tol && counter <= nTrials)
            {
                // A positive product means lower and the guess lie on the same side of the target,
                // so the crossing is in the other half; on the first pass currentGuess still holds
                // its default of zero.
                if ((function.SolveForY(lower) - target) * (function.SolveForY(currentGuess) - target) > 0)
                    lower = currentGuess;
                else
                    upper = currentGuess;

                currentGuess = (upper + lower) / 2.0;
                eps = target - function.SolveForY(currentGuess);
                counter++;
            }

            return currentGuess;
        }
        #endregion

        #region "Private Variables"
        private double lower;
        private double upper;
        #endregion
    }
}
