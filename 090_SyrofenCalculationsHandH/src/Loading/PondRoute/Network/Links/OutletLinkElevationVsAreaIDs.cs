namespace Syrofen.Calculations.HandH.Loading.PondRoute.Network.Links
{
    /// <summary>
    /// The kind of tailwater table (EQTW) a pond outlet link uses, as the outlet link loaders give it
    /// (GetPondEQTWTableType): 087's loader reads a user table when the kind is 0; the pond route outlet link
    /// takes its tailwater as the SWMM engine does, from no user table.
    /// </summary>
    public enum OutletLinkElevationVsAreaIDs
    {
        SWMM = 1
    }
}
