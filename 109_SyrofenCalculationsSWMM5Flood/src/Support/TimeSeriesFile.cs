/*
 * Declares an empty internal class with no members.
 */
namespace Syrofen.Calculations.SWMM5.Flood.Support
{
    class TimeSeriesFile
    {
    }
}
