/*
 * Control structure kinds: orifice, weir, outlet rating curve, conduit control function.
 */
namespace Syrofen.StormSewer
{
    public enum CsControlStructureEnum
    {
        CsOrificeStructureType = 0,
        CsWeirStructureType = 1,
        CsOutletRatingCurveType = 2,
        CsConduitControlFunctionType = 3,
    }
}
