namespace Syrofen.Calculations.Dynamic.OutputReader
{
    /// <summary>
    /// Defines the fields available for outputting when reading profiling or
    /// time series gutter results.
    /// </summary>
    public enum GutterResultFields
    {
        /// <summary>
        /// The depth at gutter's upstream exit to inlet.
        /// </summary>
        Depth,
        /// <summary>
        /// The order sets the underlying values, so inserting a member in the middle shifts every
        /// member after it.
        /// </summary>
        Flow,
        Velocity,
        DynamicStatus,
        // Gutter results 077's brokers read: the start flow depth is the depth at the gutter's upstream end, the
        // discharge out and the value summed with the conduits' flows into a node's outflow (GutterResults_Capacity)
        // are its flow, and the velocity read beside the conduits' velocity is its velocity; the others this layout
        // does not hold, numbered far past every version's last field, so the reader's field
        // check answers NaN without reading the file.
        StartFlowDepth = Depth, Discharge_Out = Flow, GutterResults_Capacity = Flow, VelocityBelowGutterInvert = Velocity,
        FlowWidth = 77003, DepthBelowGutterInvert = 77004, STANDARD_RENDATIA = 77005
    }
}
