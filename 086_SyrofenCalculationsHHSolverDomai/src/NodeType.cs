namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Kinds of network node; NONE is the last member.
    /// </summary>
    public enum NodeType
    {
        JCT,
        AREA,
        HYG,
        POND,
        E_Q,
        E_T,
        NONE,
        // Other names the H&H solver (085) uses: an inflow node is a hydrograph node, a lateral one
        // a subarea, an outfall with an elevation-discharge or time-elevation boundary takes that
        // kind and a free one the junction kind; a diversion node (basin) is a pond.
        NetworkInflow = HYG, NetworkLateral = AREA, NetworkICPRoffline = E_Q, NetworkICPRonline = E_T, NetworkChannel = JCT,
        NetworkDiversion = POND, Basin = POND, Pond = POND, SinkNode = 7, TailWaterAbutment = 8, TailWaterConstant = 9,
        Mult = 10, Divert = 11, Outfall = 12, OpenChannel = 13, Compute = 14
    }
}
