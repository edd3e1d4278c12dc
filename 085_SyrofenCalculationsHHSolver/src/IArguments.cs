/*
 * Carries the scenario identifier as a read-only integer.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;


namespace Syrofen.Calculations.HHSolver
{
    public interface IArguments
    {
        int ScenarioID { get; }
    }
}
