/*
 * Per-node ICPR settings. It holds hydrograph numbers for upstream, downstream and infiltration,
 * total base flow, pond type and detention time, the infiltration setting, and integer table
 * references for volume, infiltration, flow and time. It also keeps elevation bounds, elevation
 * and flow factors, an average-flow flag and three ICPR pond records. The debugger display shows
 * NodeNum.
 */
namespace Syrofen.Calculations.HHSolver.Support.Network
{
    using System.Diagnostics;
    using Syrofen.Calculations.HHSolver.Domain;

    [DebuggerDisplay("{NodeNum}")]
    public struct ICPRnodeType
    {
        public int NodeNum;
        public int ICPRhygNumUS;
        public int ICPRhygNumDS;
        public int ICPRhygNumInf;
        public double BaseFlowTotal;
        public int PondType;
        public int PondDetentionTime;
        public InfiltType INF;
        public int PondTblVol;
        public int PondTblInf;
        public int PondTblFlow;
        public int PondTblTime;
        public double ElevMin;
        public double ElevMax;
        public double ICPRfactorE;
        public double ICPRfactorQ;
        public bool ICPRavgQ;
        public ICPRpondType T1a;
        public ICPRpondType T1;
        public ICPRpondType T2;
    }
}
