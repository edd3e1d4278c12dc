namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// No explicit values, so ParallelToWaterSurface is 0 and is what an unset field holds.
    /// </summary>
    public enum OrificeOrientationType
    {
        ParallelToWaterSurface,
        PerpendicularToWaterSurface,
        // Another name the solver uses.
        Horizontal = ParallelToWaterSurface
    }
}
