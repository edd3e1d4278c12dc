namespace Syrofen.FlowMaster.Domain
{
    /// <summary>
    /// Defines the options for backwater or frontwater calculations in GVF.
    /// </summary>
    public enum GVFBackwater
    {
        /// <summary>
        /// Calculations occur in the upstream direction.
        /// </summary>
        Backwater,
        /// <summary>
        /// Calculations occur in the downstream direction.
        /// </summary>
        Frontwater,

        // Other names the profile drawings (067) use: a backwater profile starts downstream.
        Downstream = Backwater, Upstream = Frontwater
    }
}
