/*
 * Reads storage unit statistics for a mapped node and turns some of them into percentages of
 * another statistic. Average and maximum fullness are taken against full volume, and evaporation
 * and exfiltration losses against total cumulative stored volume. GetValue stores the reader in a
 * field that GetStatValue reads, so the helpers work only after GetValue has set it. Unknown field
 * names, a closed reader or an unmapped node give NaN.
 */
using System;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class StorageUnitStatsResultsDataBroker : SWMMResultRecordDataBrokerBase
    {
        /// <summary>
        /// Holds the reader from the most recent GetValue call; it is replaced on every call.
        /// </summary>
        private ISW2ResultReader _CurrentReader;

        public StorageUnitStatsResultsDataBroker(SWMMResultDataConnection resultDataConnection) : 
            base(resultDataConnection, "StorageUnitStats")
        { }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            _CurrentReader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            if (_CurrentReader.IsOpen() && SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                var nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                switch (fieldTypeName)
                {
                    case StorageUnitStatRecordName.StorageUnitStats_AverageVolume:
                        return GetStatValue(nodeIndex, SW2StorageStatistics.AverageVolume);
                    case StorageUnitStatRecordName.StorageUnitStats_AveragePercentFull:
                        return ComputePercentRatio(nodeIndex, SW2StorageStatistics.AverageVolume, SW2StorageStatistics.FullVolume);
                    case StorageUnitStatRecordName.StorageUnitStats_MaximumPercentFull:
                        return ComputePercentRatio(nodeIndex, SW2StorageStatistics.MaxStoredVolume, SW2StorageStatistics.FullVolume);
                    case StorageUnitStatRecordName.StorageUnitStats_EvaporationLossFraction:
                        // The loss fractions are also scaled by 100, so a loss of 5 out of 200
                        // stored is returned as 2.5.
                        return ComputePercentRatio(nodeIndex, SW2StorageStatistics.EvapLossVolume, SW2StorageStatistics.TotalCumulativeStoredVolume);
                    case StorageUnitStatRecordName.StorageUnitStats_ExfiltrationLossFraction:
                        return ComputePercentRatio(nodeIndex, SW2StorageStatistics.ExfiltrationLossVolume, SW2StorageStatistics.TotalCumulativeStoredVolume);
                }
            }
            return double.NaN;
        }

        private double GetStatValue(int nodeIndex, SW2StorageStatistics stat)
        {
            return _CurrentReader.StorageStatistics.GetResult(stat, nodeIndex);
        }

        /// <summary>
        /// Returns stat1 as a percentage of stat2, or 0 when stat2 is 0 instead of dividing. The
        /// denominator is read first so that stat1 is not fetched when the result is 0. Example: an
        /// average volume of 30 over a full volume of 120 gives 25.0.
        /// </summary>
        private double ComputePercentRatio(int nodeIndex, SW2StorageStatistics stat1,SW2StorageStatistics stat2)
        {
            double value2 = GetStatValue(nodeIndex, stat2);
            if (value2 == 0) return 0;
            double value1 = GetStatValue(nodeIndex, stat1);
            return (value1/value2) * 100.0;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            throw new NotImplementedException();
        }
    }
}
