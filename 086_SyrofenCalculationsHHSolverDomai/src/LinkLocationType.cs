namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Where a link sits relative to its nodes, or that it has no location.
    /// </summary>
    public enum LinkLocationType
    {
        UpstreamNode = 0,
        DownstreamLink,
        DownstreamNode,
        None,
        Outflow,
        // Other names the H&H solver (085) uses.
        NA = None, Downstream = DownstreamNode, Upstream = UpstreamNode
    }
}
