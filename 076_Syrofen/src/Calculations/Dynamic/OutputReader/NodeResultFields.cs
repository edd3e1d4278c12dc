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
        NodeRENDATIA,
        // Node results 077's brokers read: a pond's infiltration loss is the infiltration rate discharge; the surface
        // inflows and lost flow this layout does not hold, numbered far past every version's last
        // field, so the reader's field check answers NaN without reading the file.
        InfiltrationLoss = InfiltrationRateDischarge, SurfaceInflows = 77001, LostFlow = 77002
    }
}
