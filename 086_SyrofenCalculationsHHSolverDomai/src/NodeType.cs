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
        // Kinds the H&H solver (085) uses.
        SinkNode = 7, TailWaterAbutment = 8, TailWaterConstant = 9,
        Mult = 10, Divert = 11, Outfall = 12, OpenChannel = 13, Compute = 14,
        // The kind the storm-sewer outfall node loader (090) gives its outfall nodes.
        all = 15
    }
}
