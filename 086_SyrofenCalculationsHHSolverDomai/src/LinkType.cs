namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Kinds of link between nodes: addition, reach, pond route, negative flow, diversion, or none.
    /// </summary>
    public enum LinkType
    {
        ADD = 0,
        REACH,
        PONDrt,
        NegativeFlow,
        DIVERT,
        NONE
    }
}
