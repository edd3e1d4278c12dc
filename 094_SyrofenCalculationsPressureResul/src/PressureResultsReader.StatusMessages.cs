/*
 * Answers queries on a pressure results file's status messages and system flow balance. Each
 * member calls RequireResults first and, if that returns, gives its type's default value. No
 * member reads its timeStepInSeconds or index argument, so negative or out-of-range values give
 * the same result. The members keep no state and need no call order.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
    // The status messages section (tank and link states, status changes and the controls and rules
    // that made them, per reporting time) and the system flow balance; queries of the results file,
    // which refuse like the reader's others while no engine results file is valid here.
    public unsafe partial class PressureResultsReader
    {
        /// <summary>
        /// Yields false once RequireResults returns.
        /// </summary>
        public bool IsStatusMessagesSectionPresent { get { RequireResults(); return default(bool); } }
        /// <summary>
        /// The tank status count is 0 once RequireResults returns, so a loop from 0 below that
        /// count over the three tank getters runs no iterations.
        /// </summary>
        public int GetNumberOfTankStatuses(int timeStepInSeconds) { RequireResults(); return default(int); }
        public int GetTankIndexForTankStatus(int timeStepInSeconds, int index) { RequireResults(); return default(int); }
        public ElementStates GetTankStateForTankStatus(int timeStepInSeconds, int index) { RequireResults(); return default(ElementStates); }
        public double GetTankElevationForTankStatus(int timeStepInSeconds, int index) { RequireResults(); return default(double); }
        /// <summary>
        /// Link statuses follow the same count-and-getter shape; the index getter gives 0 and the
        /// state getter the zero ElementStates value.
        /// </summary>
        public int GetNumberOfLinkStatuses(int timeStepInSeconds) { RequireResults(); return default(int); }
        public int GetLinkIndexForLinkStatus(int timeStepInSeconds, int index) { RequireResults(); return default(int); }
        public ElementStates GetLinkStateForLinkStatus(int timeStepInSeconds, int index) { RequireResults(); return default(ElementStates); }
        /// <summary>
        /// Node control action counts also come back as 0, both index getters give 0, and the link
        /// type getter gives the zero LinkTypes value.
        /// </summary>
        public int GetNumberOfNodeControlActionStatuses(int timeStepInSeconds) { RequireResults(); return default(int); }
        public int GetLinkIndexForNodeControlActionStatus(int timeStepInSeconds, int index) { RequireResults(); return default(int); }
        public int GetNodeIndexForNodeControlActionStatus(int timeStepInSeconds, int index) { RequireResults(); return default(int); }
        public LinkTypes GetLinkTypeForNodeControlActionStatus(int timeStepInSeconds, int index) { RequireResults(); return default(LinkTypes); }
        /// <summary>
        /// Status changes and link status changes are answered as separate lists, and only the
        /// latter reports a link type; both counts are 0.
        /// </summary>
        public int GetNumberOfStatusChanges(int timeStepInSeconds) { RequireResults(); return default(int); }
        public int GetLinkIndexForStatusChange(int timeStepInSeconds, int index) { RequireResults(); return default(int); }
        public ElementStates GetOldLinkStatusForStatusChange(int timeStepInSeconds, int index) { RequireResults(); return default(ElementStates); }
        public ElementStates GetNewLinkStatusForStatusChange(int timeStepInSeconds, int index) { RequireResults(); return default(ElementStates); }
        public int GetNumberOfLinkStatusChanges(int timeStepInSeconds) { RequireResults(); return default(int); }
        public int GetLinkIndexForLinkStatusChange(int timeStepInSeconds, int index) { RequireResults(); return default(int); }
        public ElementStates GetOldLinkStatusForLinkStatusChange(int timeStepInSeconds, int index) { RequireResults(); return default(ElementStates); }
        public ElementStates GetNewLinkStatusForLinkStatusChange(int timeStepInSeconds, int index) { RequireResults(); return default(ElementStates); }
        public LinkTypes GetLinkTypeForLinkStatusChange(int timeStepInSeconds, int index) { RequireResults(); return default(LinkTypes); }
        /// <summary>
        /// Time control actions and rule changes follow the same pattern: a count of 0, then index
        /// 0 and the default LinkTypes.
        /// </summary>
        public int GetNumberOfTimeControlActionStatuses(int timeStepInSeconds) { RequireResults(); return default(int); }
        public int GetLinkIndexForTimeControlActionStatus(int timeStepInSeconds, int index) { RequireResults(); return default(int); }
        public LinkTypes GetLinkTypeForTimeControlActionStatus(int timeStepInSeconds, int index) { RequireResults(); return default(LinkTypes); }
        public int GetNumberOfChangedByRules(int timeStepInSeconds) { RequireResults(); return default(int); }
        public int GetLinkIndexForChangedByRule(int timeStepInSeconds, int index) { RequireResults(); return default(int); }
        public LinkTypes GetLinkTypeForChangedByRule(int timeStepInSeconds, int index) { RequireResults(); return default(LinkTypes); }
        /// <summary>
        /// All three flow balance arrays are null rather than empty, so reading Length on them
        /// throws NullReferenceException.
        /// </summary>
        public double[] FlowSuppliedForAllTimeSteps { get { RequireResults(); return default(double[]); } }
        public double[] FlowDemandedForAllTimeSteps { get { RequireResults(); return default(double[]); } }
        public double[] FlowStoredForAllTimeSteps { get { RequireResults(); return default(double[]); } }
    }
}
