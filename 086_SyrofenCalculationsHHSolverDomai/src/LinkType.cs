/*
 * Link kinds; ADD through NONE take 0 to 5 implicitly, so the explicit kinds continue without a
 * gap from 6.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
    public enum LinkType
    {
        ADD = 0,
        REACH,
        PONDrt,
        NegativeFlow,
        DIVERT,
        NONE,
        // Kinds the H&H solver (085) uses.
        Orifices = 6, Conduit = 7,
        Weir = 8, Culvert = 9, LateralInflow = 10
    }
}
