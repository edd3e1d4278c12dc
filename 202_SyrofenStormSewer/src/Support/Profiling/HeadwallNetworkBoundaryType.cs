namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// How a headwall bounds the network, as the profile adapters read the headwall's HeadwallBoundaryType
    /// result: a headwall at the upstream or downstream end, one tailwater to tailwater, one drawn to the end
    /// of its structure, one taking the incoming conduit, and a sealed one, and the outlet of a pump station (used by
    /// HeadwallProfileComponentAdapter, LinkProfileComponentAdapterBase and ChannelProfileComponentAdapter).
    /// </summary>
    public enum HeadwallNetworkBoundaryType
    {
        Upstream = 0,
        Downstream = 1,
        TailwaterTailwater = 2,
        ToEndOfStructure = 3,
        IncomingConduit = 4,
        Sealed = 5,
        PumpStationOutlet = 6
    }
}
