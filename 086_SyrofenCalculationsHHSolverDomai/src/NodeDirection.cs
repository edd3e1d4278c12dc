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
        // Directions the H&H solver (085) uses.
        OriginalCalcIn = 5, Both = 6
    }
}
