/*
 * Names two gutter link results: Depth is 0 and Spread is 1.
 */
namespace Syrofen.Calculations.GVFResultReader
{
    public enum GutterLinkResultFields
    {
        Depth,
        Spread
    }
}
