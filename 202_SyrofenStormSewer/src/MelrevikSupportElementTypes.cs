/*
 * Type ids for supporting elements: inlets, storm event groups, catalog conduits.
 */
namespace Syrofen.StormSewer
{
    public enum MelrevikSupportElementTypes
    {
        InletElementmanager = 103,
        StormEventGroup = 105,
        CatalogConduitElementManager = 106,
    }
}
