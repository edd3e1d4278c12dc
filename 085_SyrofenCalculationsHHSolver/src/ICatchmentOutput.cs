/*
 * Adds a time-of-concentration collection to an output element. A store method supplies the
 * collection and a read-only property exposes it.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Interface for catchment output.
    /// </summary>
    public interface ICatchmentOutput : IHHOutputElement
    {
        ITimeOfConcentrationCollection TimeOfConcentration { get; }

        void StoreTcResults(ITimeOfConcentrationCollection tOfC);
    }
}
