/*
 * Load and Solve each take the volume data as CalcDataType, and Output exposes the result as an
 * output element.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver
{
    public interface IVolumeSectionCalculator
    {
        void Load(CalcDataType vol);
        void Solve(CalcDataType vol);
        IHHOutputElement Output { get; }
    }
}
