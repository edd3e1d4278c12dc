namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Direction of flow at a node; Reverse is listed apart from IN, OUT, INF and NONE.
    /// </summary>
    public enum NodeDirection
    {
        IN,
        OUT,
        INF,
        NONE,
        Reverse,
        // Other names the H&H solver (085) uses.
        NA = NONE, Downstream = OUT, Upstream = IN, OriginalCalcIn = 5, US = IN, DS = OUT, Both = 6,
        Default = NONE
    }
}
