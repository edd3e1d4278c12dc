/*
 * Type ids for storm sewer domain elements. The values are fixed ids, not positions, and are
 * declared out of numeric order.
 */
namespace Syrofen.StormSewer
{
    public enum MelrevikDomainElementTypes
    {
        CatchBasinElementManager = 2,
        CatchmentElementManager = 6,
        ConduitElementManager = 3,
        GutterLinkElementManager = 10,
        ManholeElementManager = 1,
        OutfallElementManager = 5,
        JunctionChamberElementManager = 15,
    }
}
