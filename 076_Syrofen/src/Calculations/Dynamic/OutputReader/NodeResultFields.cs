namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public enum NodeResultFields
    {
        /// <summary>
        /// The order sets the underlying values, so members should only be added at the end.
        /// </summary>
        TotalFlowToNode,//required by hw structure cacu
        InletFlow,
        CapturedFlow,
        Overflow,
        InfiltrationRateDischarge,
        NodeRENDATIA
    }
}
