/*
 * Adds the timing that catchment calculations share: start time, output increment and simulation
 * duration. Each is set once in the constructor and is read-only afterwards; some subclasses pass
 * NaN for values they do not supply.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology
{
    public abstract class CatchmentArgumentsBase : ArgumentsBase
    {
        public CatchmentArgumentsBase(int scenarioID, double start, double increment, double duration)
            : base(scenarioID)
        {
            StartTime = start;
            OutputIncrement = increment;
            SimulationDuration = duration;
        }

        public double StartTime { get; private set; }

        public double OutputIncrement { get; private set; }

        public double SimulationDuration { get; private set; }
    }
}
