/*
 * Declares an infiltration method carrying a single settable fLoss value, and the SuffixType enum
 * of suffix kinds.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
    public interface IfLossInfiltrationMethod : IInfiltrationMethod
    {
        double fLoss { get; set; }
    }

    public enum SuffixType
    {
        /// <summary>
        /// Empty is 0 and IN through TOT take 1 to 7 implicitly, so the explicit kinds that start
        /// at 8 never collide with them.
        /// </summary>
        Empty = 0,
        IN,
        OUT,
        INF,
        TW,
        POS,
        NEG,
        TOT,
        // Kinds the H&H solver (085) uses.
        DiversionNode = 8, Combined = 9, PeakInSeries = 10,
        Storage = 11, S_SUMMARY = 12, OptionalMajor = 13, PlusNetSumOut = 14,
        MulOut = 15, GridExpression = 16, DiversionIn = 17,
        DiversionOut = 18, OriginalCalcIn = 19,
        Both = 20, Virtual = 21
    }
}
