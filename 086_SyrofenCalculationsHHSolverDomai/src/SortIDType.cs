namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Sort order for links, by upstream or downstream id.
    /// </summary>
    public enum SortIDType
    {
        SortByUpstreamID = 1,
        SortByDownstream = 2,
        // Other names the H&H solver (085) uses.
        SortByUpstreamNode = SortByUpstreamID, SortByDownstreamNode = SortByDownstream
    }
}
