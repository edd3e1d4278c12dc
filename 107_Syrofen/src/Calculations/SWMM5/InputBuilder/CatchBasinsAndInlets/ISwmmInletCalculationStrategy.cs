/*
 * Contract that solves a GVF inlet into inlet data, exposing that data and a maximum gutter depth.
 */
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
    public interface ISwmmInletCalculationStrategy
    {
        IGvfInletData SolveInlet(GVFInlet inlet);
        IGvfInletData InletData { get; }
        double MaxGutterDepth { get; }
    }
}
