namespace Syrofen.Mapping.Adapting
{
    /// <summary>
    /// The direction in which a profile query walks the network.
    /// </summary>
    public enum ProfileDirectionType
    {
        UpStream2Downstream = 0,
        Downstream2Upstream = 1
    }
}
