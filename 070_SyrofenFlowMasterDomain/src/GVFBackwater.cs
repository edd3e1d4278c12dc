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

    }
}
