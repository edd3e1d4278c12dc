namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Infiltration method with a single fLoss value.
    /// </summary>
    public interface IfLossInfiltrationMethod : IInfiltrationMethod
    {
        double fLoss { get; set; }
    }

    /// <summary>
    /// Suffixes that mark a series as inflow, outflow, infiltration, tailwater, positive, negative
    /// or total; Empty means none.
    /// </summary>
    public enum SuffixType
    {
        Empty = 0,
        IN,
        OUT,
        INF,
        TW,
        POS,
        NEG,
        TOT
    }
}
