/*
 * Pairs a Manning's N with a wetted perimeter Wp for one channel segment.
 */
namespace Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels
{
    public struct SegmentNType
    {
        public double N;
        public double Wp;
    }
}
