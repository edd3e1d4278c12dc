/*
 * Exposes a result file's version, whether it holds water quality data, and one property per
 * section from header to summary. The file is opened by path, and IsOpen and Close report and end
 * the open state.
 */
using System;

namespace Syrofen.Calculations.SWMMResultReader.SW2Results
{
    public interface ISW2ResultReader
    {
        int Version { get; }
        void Open(String filePath);
        bool IsOpen();
        void Close();

        bool SupportsWaterQuality { get; }

        ISW2HeaderSection Header { get; }
        ISW2FooterSection Footer { get; }
        ISW2NodeStatisticsSection NodeStatistics { get; }
        ISW2StorageStatisticsSection StorageStatistics { get; }
        ISW2LinkStatisticsSection LinkStatistics { get; }
        ISW2PumpStatisticsSection PumpStatistics { get; }
        ISW2CatchmentStatisticsSection CatchmentStatistics { get; }
        ISW2DynamicResultsSection DynamicResults { get; }
        ISW2SummarySection SummaryResults { get; }
    }
}
