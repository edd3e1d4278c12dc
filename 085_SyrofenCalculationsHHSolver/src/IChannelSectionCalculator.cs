/*
 * A section calculator receives flow data through Load and Solve and exposes what it produces
 * through Output.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver
{
    public interface IChannelSectionCalculator
    {
        void Load(CalcDataType Qp);
        void Solve(CalcDataType Qp);

        IHHOutputElement Output { get; }
    }
}
