namespace Syrofen.Domain.StormSewer
{
    /// <summary>The rational method of a catchment whose runoff is a rational formula.</summary>
    public enum RationalMethodTypeEnum
    {
        Rational_NonUrbanized = 0,
        Rational_Urbanized = 1,
        ModifiedRational = 2
    }

    /// <summary>Whether a composite outlet structure's interconnected-pond tailwater is linked to a pond or outfall.</summary>
    public enum InterconnectedPondTypeEnum
    {
        None = 0,
        Link = 1
    }

    /// <summary>The headwater range of a composite outlet structure: user defined (0) or that of a pond.</summary>
    public enum HeadwaterTypeEnum
    {
        Pond = 1,
        // The user defined range (0) that 202's composite outlet structure editor model names.
        UserDefined = 0
    }

    /// <summary>Where the channel below a composite outlet structure's channel tailwater comes from (DownstreamChannelType): the conduit catalog.</summary>
    public enum DownstreamChannelTypeEnum
    {
        ChannelCatalogType
    }

    /// <summary>Whether a composite outlet structure's stored tailwater uses its elevation-flow-tailwater table (StormEQTW).</summary>
    public enum TailwaterUsingEQTWEnum
    {
        EQTW = 1
    }

    /// <summary>How a pond maker estimates the storage a pond needs.</summary>
    public enum PondMakerEstimatedStorageMethodEnum
    {
        LinearOutflow = 0,
        CurvilinearOutflowEstimate = 1,
        TotalInflowVolume = 2,
        UpperBoundary = 3,
        LowerBoundary = 4,
        // The kinds of the peak estimate graphs of a pond maker's estimated storage results (202's
        // estimated storage editor model lists the curve-based ones, and the embankment ones apart).
        Custom = 100,
        StraightTrapezoid = 101,
        Circular = 102,
        Pyramidal = 103,
        EmbankmentCompute = 104,
        // A stage preload estimate, which 204's pond maker factory leaves without a storage collection.
        StagePreload = 20401
    }

    /// <summary>The orientation of an area orifice to the flow (the one copy built of 137's and 202's).</summary>
    public enum OrificeOrientationEnum
    {
        ParallelOrificeType = 0,
        PerpendicularOrificeType = 1
    }

    /// <summary>
    /// Where a culvert's upstream inlet coefficients come from (the conduit's
    /// UpstreamHeadwallDefinitionType), as 090's conduit culvert loader reads it. 0 takes them from the
    /// headwall node at the conduit's start, as 088 and 107 read the stored value; any other value
    /// from the coefficient record the conduit names (CulvertHeadwallID).
    /// </summary>
    public enum UpstreamHeadwallDefinitionType
    {
        Conduit = 0,
        NodeData = 1
    }
}
