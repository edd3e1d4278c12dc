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
        TOT,
        // Other names the H&H solver (085) uses.
        DefaultNone = Empty, DiversionNode = 8, Combined = 9, PeakInSeries = 10, Infiltration = INF,
        None = Empty, Storage = 11, S_SUMMARY = 12, OptionalMajor = 13, PlusNetSumOut = 14, Null = Empty,
        MulOut = 15, StagePos = POS, StageNeg = NEG, GridExpression = 16, Default = Empty, DiversionIn = 17,
        DiversionOut = 18, OriginalCalcIn = 19, Upstream = IN, Downstream = OUT, US = IN, DS = OUT,
        Both = 20, Virtual = 21, INFLOW = IN, TOTAL_OUTFLOW = TOT, TOTAL_OUTFLOW_NEG2_ST = 22, OUTFLOW = OUT,
        TOTAL_OUTFLOW_POS_ST2 = 23, Total = TOT
    }
}
