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
        // Other names the H&H solver (085) uses: a link that only adds its upstream hydrograph in is
        // an add link (None, Channel), a routed reach a reach (Orifice, Reach), an interconnected
        // outlet a pond route.
        None = ADD, Channel = ADD, Orifice = REACH, Reach = REACH, ConduitIcpr = PONDrt, Orifices = 6, Conduit = 7,
        Weir = 8, Culvert = 9, LateralInflow = 10
    }
}
