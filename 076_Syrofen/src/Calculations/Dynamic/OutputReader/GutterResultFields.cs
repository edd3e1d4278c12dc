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
        DynamicStatus
    }
}
