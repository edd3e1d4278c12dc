/*
 * Declares per-time-step result lookups for each element kind. Gravity nodes, conduits and
 * boundary nodes offer double, Int32 and dictionary reads, while pressure nodes and diversion
 * links offer only double and dictionary reads.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
    public interface IGravityOutputReaderDynamicItem : IGravityOutputReaderItem
    {
        /// <summary>
        /// Every lookup names a time step, an element and a result field by index rather than by
        /// ID, so callers resolve IDs and field names to indexes first.
        /// </summary>
        double GetGravityNodeDoubleResultAt(int timeStepIndex, int elementIndex, int resultFieldIndex);
        int GetGravityNodeInt32ResultAt(int timeStepIndex, int elementIndex, int resultFieldIndex);
        /// <summary>
        /// The plural form takes the same three indexes but returns an IHmIDToDoubleDictionary
        /// instead of a single value.
        /// </summary>
        IHmIDToDoubleDictionary GetGravityNodeDoubleResultsAt(int timeStepIndex, int elementIndex, int resultFieldIndex);

        double GetConduitDoubleResultAt(int timeStepIndex, int elementIndex, int resultFieldIndex);
        int GetConduitInt32ResultAt(int timeStepIndex, int elementIndex, int resultFieldIndex);
        IHmIDToDoubleDictionary GetConduitDoubleResultsAt(int timeStepIndex, int elementIndex, int resultFieldIndex);

        double GetBoundaryNodeDoubleResultAt(int timeStepIndex, int elementIndex, int resultFieldIndex);
        int GetBoundaryNodeInt32ResultAt(int timeStepIndex, int elementIndex, int resultFieldIndex);
        IHmIDToDoubleDictionary GetBoundaryNodeDoubleResultsAt(int timeStepIndex, int elementIndex, int resultFieldIndex);

        double GetPressureNodeDoubleResultAt(int timeStepIndex, int elementIndex, int resultFieldIndex);
        IHmIDToDoubleDictionary GetPressureNodeDoubleResultsAt(int timeStepIndex, int elementIndex, int resultFieldIndex);

        double GetDiversionLinkDoubleResultAt(int timeStepIndex, int elementIndex, int resultFieldIndex);
        IHmIDToDoubleDictionary GetDiversionLinkDoubleResultsAt(int timeStepIndex, int elementIndex, int resultFieldIndex);
    }
}
