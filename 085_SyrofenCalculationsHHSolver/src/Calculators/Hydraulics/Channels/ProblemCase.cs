namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Channels
{
    /// <summary>
    /// How an irregular section's rating is filtered (CalcDataType.mFilter): a production run, or
    /// the standard step method once no switchbacks were found.
    /// </summary>
    public enum ProblemCase
    {
        PRODUCTION = 0,
        STANDARD_STEP_METHOD = 1
    }
}
