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
        NONE,
        // Other names the H&H solver (085) uses.
        Orifices = 6, Conduit = 7, Weir = 8, Culvert = 9, Channel = 10, Reach = REACH, LateralInflow = 11,
        ConduitIcpr = 12, None = NONE, Orifice = 13
    }
}
