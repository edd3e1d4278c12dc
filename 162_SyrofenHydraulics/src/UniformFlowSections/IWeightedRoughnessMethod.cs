/*
 * Combines several roughness coefficients, each over a station range, into one value for a cross
 * section at a given water surface elevation.
 */
using Syrofen.Support.Support;



namespace Syrofen.Hydraulics.UniformFlowSections
{
    public interface IWeightedRoughnessMethod
    {
        double SolveForWeightedRoughness(double surfaceElevation, DoubleCollection roughnessCoefficients,
            DoubleCollection stations, DoubleCollection elevations, 
            DoubleCollection startingStations, DoubleCollection endingStations);
    }
}
