/*
 * Holds the rainfall curve an element used and whether it is local; StoreRainfall takes both
 * values, which the two properties expose.
 */
namespace Syrofen.Calculations.HHSolver
{
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Support.Support;

    public interface IRainfallOutput : IHHOutputElement
    {
        void StoreRainfall(bool isLocal, 
            IRainfallCurve rainfall);

        bool IsLocalRainfall { get; }

        IRainfallCurve RainfallCurve { get; }
    }
}
