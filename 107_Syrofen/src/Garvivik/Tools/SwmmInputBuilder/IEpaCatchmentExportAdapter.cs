/*
 * Catchment exporter adapter that takes the target input file, checks unused LID data, and exposes
 * which catchments supply inflow to nodes.
 */
using Syrofen.Calculations.SWMM5.Helper;
using Syrofen.SwmmInputBuilder;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public interface IEpaCatchmentExportAdapter : IElementExporterAdapter
    {
        void SetSwmmInputFile(SwmmInputFile file);
        void ValidateUnusedLIDData();
        ListDictionary<int, int> CatchmentsWhichSupplyInflowToNode { get; }
    }
}
