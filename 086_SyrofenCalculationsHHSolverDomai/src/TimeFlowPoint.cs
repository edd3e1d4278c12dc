/*
 * A mutable value type that pairs a time with a flow, and the debugger shows both fields.
 */
using System.Diagnostics;

namespace Syrofen.Calculations.HHSolver.Domain
{
    [DebuggerDisplay("Time: {Time}, Flow: {Flow}")]
    public struct TimeFlowPoint
    {
        public double Time;
        public double Flow;

        public TimeFlowPoint(double time, double flow)
        {
            Time = time;
            Flow = flow;
        }
    }
}
