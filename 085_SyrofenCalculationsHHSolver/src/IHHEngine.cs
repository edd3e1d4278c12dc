using System;

namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Interface for invoking HHSCalc in process or out of process calls.
    /// </summary>
    public interface IHHEngine: IDisposable
    {
        /// <summary>
        /// Runs the calculation. Dispose releases the engine afterward.
        /// </summary>
        void Run();
    }
}
