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
        // Other names the H&H solver (085) uses.
        SinkNode = 7, Pond = POND, TailWaterAbutment = 8, TailWaterConstant = 9, Mult = 10, Divert = 11,
        Outfall = 12, Basin = 13, NetworkDiversion = 14, NetworkChannel = 15, NetworkICPRoffline = 16,
        NetworkICPRonline = 17, NetworkInflow = 18, NetworkLateral = 19, OpenChannel = 20, Compute = 21
    }
}
