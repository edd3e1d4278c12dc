/*
 * Detention time figures for a node: inflow and outflow peak times and their gap, inflow and
 * outflow centroids and their gap, and plug flow values.
 */
namespace Syrofen.Calculations.HHSolver.Support.Network
{
    public struct DetentionTimeType
    {
        public double PeakTimeIn;
        public double PeakTimeOut;
        public double PeakToPeak;
        public double CentInflow;
        public double CentOutflow;
        public double CentToCent;
        public double IncrPlugFlow;
        public double LargePlugTime;
        public double LargePlugT1;
        public double LargePlugT2;
        public double LargePlugVol;
    }
}
