/*
 * Which side of a range is truncated: none, left, right or both.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
    public enum TruncationType
    {
        None = 0,
        Left, 
        Right,
        LeftRight
    }
}
