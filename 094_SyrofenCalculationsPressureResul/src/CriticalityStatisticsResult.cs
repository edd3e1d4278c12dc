/*
 * Holds one criticality case: the segment and outage it represents, whether demand was satisfied
 * and the solution balanced, the system supply and shortfall, three worst-node results, and the
 * nodes with unsatisfied pressure. Every field is a plain get_/set_ pair with no validation. The
 * reader sets the fields in stream order and writes them back in the same order.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
    /// <summary>
    /// CriticalityStatisticsResult CriticalityStatisticsResult
    /// </summary>
    public class CriticalityStatisticsResult
    {
        public bool get_IsSatisfied() {return m_IsSatisfied;}
        public void set_IsSatisfied(bool val) {m_IsSatisfied = val;}
        public bool get_IsBalanced() {return m_IsBalanced;}
        public void set_IsBalanced(bool val) {m_IsBalanced = val;}
        public double get_SystemSupplied() {return m_SystemSupplied;}
        public void set_SystemSupplied(double val) {m_SystemSupplied = val;}
        public double get_SystemShortfallPercent() {return m_SystemShortfallPercent;}
        public void set_SystemShortfallPercent(double val) {m_SystemShortfallPercent = val;}
        public int get_nodeID_LargestPercentShortfall() {return nodeID_LargestPercentShortfall;}
        public void set_nodeID_LargestPercentShortfall(int val) {nodeID_LargestPercentShortfall = val;}
        public double get_PercentShortfallAtWorstNode() {return m_PercentShortfallAtWorstNode;}
        public void set_PercentShortfallAtWorstNode(double val) {m_PercentShortfallAtWorstNode = val;}
        public int get_nodeID_LargestShortfall() {return nodeID_LargestShortfall;}
        public void set_nodeID_LargestShortfall(int val) {nodeID_LargestShortfall = val;}
        public double get_LargestShortfallAtWorstNode() {return m_LargestShortfallAtWorstNode;}
        public void set_LargestShortfallAtWorstNode(double val) {m_LargestShortfallAtWorstNode = val;}
        public double get_DemandedAtWorstNode() {return m_DemandedAtWorstNode;}
        public void set_DemandedAtWorstNode(double val) {m_DemandedAtWorstNode = val;}
        public double get_SuppliedAtWorstNode() {return m_SuppliedAtWorstNode;}
        public void set_SuppliedAtWorstNode(double val) {m_SuppliedAtWorstNode = val;}
        public int get_nodeID_LargestPressureShortfall() {return nodeID_LargestPressureShortfall;}
        public void set_nodeID_LargestPressureShortfall(int val) {nodeID_LargestPressureShortfall = val;}
        public double get_PressureShortfallAtWorstNode() {return m_PressureShortfallAtWorstNode;}
        public void set_PressureShortfallAtWorstNode(double val) {m_PressureShortfallAtWorstNode = val;}

        public double get_TotalFlowofUnstatisfiedPressure() {return m_TotalFlowofUnstatisfiedPressure;}
        public void set_TotalFlowofUnstatisfiedPressure(double val) {m_TotalFlowofUnstatisfiedPressure = val;}
        /// <summary>
        /// Set from a list the reader builds for each case; the reader's getter hands out this same
        /// instance.
        /// </summary>
        public HmIDCollection get_UnstatisfiedPressureNodeIds() {return m_UnstatisfiedPressureNodeIds;}
        public void set_UnstatisfiedPressureNodeIds(HmIDCollection val) {m_UnstatisfiedPressureNodeIds = val;}

        public int get_CalculationIterations() {return m_CalculationIterations;}
        public void set_CalculationIterations(int val) {m_CalculationIterations = val;}

        public int get_SegmentID() {return m_SegmentID;}
        public void set_SegmentID(int val) {m_SegmentID = val;}
        public int get_OutageID() {return m_OutageID;}
        public void set_OutageID(int val) {m_OutageID = val;}
        public HmIDCollection get_SegmentElemList() {return m_SegmentElemList;}
        public void set_SegmentElemList(HmIDCollection val) {m_SegmentElemList = val;}
        public HmIDCollection get_OutageElemList() {return m_OutageElemList;}
        public void set_OutageElemList(HmIDCollection val) {m_OutageElemList = val;}
        /// <summary>
        /// Only the segment and outage lists are created here, so m_UnstatisfiedPressureNodeIds
        /// stays null until it is set.
        /// </summary>
        public CriticalityStatisticsResult() {m_SegmentElemList = new HmIDCollection();m_OutageElemList = new HmIDCollection();}

        private bool m_IsSatisfied;
        /// <summary>
        /// Only balanced cases add their system shortfall to the sum behind the average.
        /// </summary>
        private bool m_IsBalanced;
        private double m_SystemSupplied;
        /// <summary>
        /// The reader feeds this value into both the average and the maximum, and its getter
        /// reports it multiplied by 100.
        /// </summary>
        private double m_SystemShortfallPercent;

        /// <summary>
        /// Three worst-node groups follow: largest shortfall, largest percentage shortfall and
        /// largest pressure shortfall, each pairing a node id with its value.
        /// </summary>
        private int nodeID_LargestPercentShortfall;
        private double m_PercentShortfallAtWorstNode;
        private int nodeID_LargestShortfall;
        private double m_LargestShortfallAtWorstNode;
        private double m_DemandedAtWorstNode;
        private double m_SuppliedAtWorstNode;
        private int nodeID_LargestPressureShortfall;
        /// <summary>
        /// Subtracted from the minimum required pressure to give the supplied pressure at the worst
        /// node.
        /// </summary>
        private double m_PressureShortfallAtWorstNode;
        private double m_TotalFlowofUnstatisfiedPressure;
        private HmIDCollection m_UnstatisfiedPressureNodeIds;

        /// <summary>
        /// Round-tripped through storage, but the reader's per-case lookup uses the case's position
        /// plus one, not this value.
        /// </summary>
        private int m_SegmentID;
        private int m_OutageID;

        private int m_CalculationIterations;

        private HmIDCollection m_SegmentElemList;
        private HmIDCollection m_OutageElemList;
    }
}
