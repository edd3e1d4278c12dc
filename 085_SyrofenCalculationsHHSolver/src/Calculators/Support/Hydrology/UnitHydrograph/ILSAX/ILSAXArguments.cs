/*
 * Carries the inputs for an ILSAX catchment run: a fixed-step rainfall intensity curve and the
 * Horton loss results. Timing is given in hours. The start time passed to the base is always 0,
 * while the scenario ID, increment and duration are taken as given.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Hydrology.ILSAX;

namespace Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.ILSAX
{
    public class ILSAXArguments : CatchmentArgumentsBase
    {
        public ILSAXArguments(int scenarioID, double outputIncrementHours, double durationHours, IFixedStepRainfallCurve intensityRainfall,
                              ILSAXHortonLossResults hortonResults)
            : base(scenarioID, 0, outputIncrementHours, durationHours)
        {
            IntensityRainfall = intensityRainfall;
            HortonLossResults = hortonResults;
        }

        public IFixedStepRainfallCurve IntensityRainfall { get; private set; }

        public ILSAXHortonLossResults HortonLossResults { get; private set; }
    }
}
