/*
 * Selection-set codes where zero selects all elements and negative values exclude element kinds or
 * select nothing.
 */
namespace Syrofen.Mapping
{
    public enum ContourSelectionSetSpecialValues
    {
        AllElements = 0,
        AllElementsWithoutSpots = -1,
        AllElementsWithoutIsolationValves = -2,
        AllElementsWithoutSpotsOrIsolationValves = -3,
        // Other names the mapping part (173) uses.
        NoSelection = -4
    }
}
