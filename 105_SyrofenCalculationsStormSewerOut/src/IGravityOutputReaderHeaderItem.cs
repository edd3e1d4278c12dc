/*
 * Declares the leading section of a gravity output file: a magic number, a settable version
 * number, a count for each element kind, and maps from element IDs to indexes for each kind.
 */
using System.Collections;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
    public interface IGravityOutputReaderHeaderItem : IGravityOutputReaderItem
    {
        int MagicNumber { get; }
        int VersionNumber { get; set; }
        int NumberOfGravityNodes { get; }
        int NumberOfConduits { get; }
        int NumberOfBoundaryNodes { get; }
        int NumberOfPressureNodes { get; }
        int NumberOfDiversionLinks { get; }
        int NumberOfGutterLinks { get; }
        int NumberOfCatchments { get; }
        int NumberOfLateralLinks { get; }
        /// <summary>
        /// These maps are non-generic IDictionary instances, so callers must cast both keys and
        /// values themselves.
        /// </summary>
        IDictionary ConduitIdToIndexMap { get; }
        IDictionary GravityNodeIdToIndexMap { get; }
        IDictionary BoundaryNodeIdToIndexMap { get; }
        IDictionary PressureNodeIdToIndexMap { get; }
        IDictionary DiversionLinkIdToIndexMap { get; }
        IDictionary GutterLinkIdToIndexMap { get; }
        IDictionary CatchmentIdToIndexMap { get; }
        IDictionary LateralIdToIndexMap { get; }
    }
}
