namespace Syrofen.InRoads.Export
{
    /// <summary>
    /// The conduit shape codes of the 9.3 data sets that the exporter's culvert and channel tests fall back on
    /// when a model has no InRoads user-defined field tables.
    /// </summary>
    public enum ConduitShape
    {
        Rectangular = 0,
        StdAbnormalCS = 1,
        CUSTOM_StdAbnormalCS = 2,
        CUSTOM_Rectangular = 3,
        CUSTOM_Circular = 4,
        Ex_Natural = 5
    }

    /// <summary>
    /// How a headwall bounds the network, as the link exporter reads the HeadwallBoundaryType result to set a
    /// link's free entrance or free exit.
    /// </summary>
    public enum HeadwallNetworkBoundaryType
    {
        Free = 0,
        FreeEntrance = 1,
        FreeExit = 2,
        NaturalDischarge = 3,
        OutletControl = 4
    }
}
