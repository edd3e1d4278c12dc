namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Which ends of a hydrograph were truncated; LeftRight means both ends.
    /// </summary>
    public enum TruncationType
    {
        None = 0,
        Left, 
        Right,
        LeftRight,
        // Other names the H&H solver (085) uses.
        NONE = None, FIRST = Left, LAST = Right, BOTH = LeftRight, LeftTruncationZone = Left,
        RightTruncationZone = Right, LeftAndRightTruncationZone = LeftRight
    }
}
