namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// The two storage estimates; 2 is the overlay estimate that EstimatedStorageCalculatorBase
    /// tests for.
    /// </summary>
    public enum EstimateTypes
    {
        PeakFlow = 1,
        OverlayHydrograph = 2
    }
}
