/*
 * Holds a single integer LinkArray; the debugger display shows that value.
 */
namespace Syrofen.Calculations.HHSolver.Support
{
    using System.Diagnostics;

    [DebuggerDisplay("{LinkArray}")]
    public struct ClusterType
    {
        public int LinkArray;
    }
}
