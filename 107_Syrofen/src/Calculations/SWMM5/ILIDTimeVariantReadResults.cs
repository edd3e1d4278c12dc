/*
 * Holds the outcome of a read: one value, a series over time, values keyed by ID, or statistics.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.SWMM5
{
    public interface ILIDTimeVariantReadResults
    {
        double ValueAt { get; set; }
        double[] ValuesOverTime { get; set; }
        IHmIDToDoubleDictionary Values { get; }
        double[] Statistics { get; set; }
    }
}
