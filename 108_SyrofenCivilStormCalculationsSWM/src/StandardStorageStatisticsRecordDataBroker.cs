/*
 * Returns a mapped node's maximum storage volume, or the time to reach it, from the node
 * statistics of the scenario's SW2 result reader. Any other field name, a closed reader or an
 * unmapped node ends in NaN.
 */
using System;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{

    public class StandardStorageStatisticsRecordDataBroker :
        SWMMResultRecordDataBrokerBase
    {
        public StandardStorageStatisticsRecordDataBroker(SWMMResultDataConnection resultDataConnection) : 
            base(resultDataConnection, GarvivikResultFieldName.StandardStorageNodeStatistics)
        { }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SW2ResultReader reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            if (reader.IsOpen() && SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                var nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                // Field names not listed here leave the switch without returning, so they also end
                // up as NaN rather than raising an error.
                switch (fieldTypeName)
                {
                    case StandardStorageNodeStatisticFieldName.StandardStorageNodeStatistics_MaximumStorage:
                        return (double)reader.NodeStatistics.GetResult(NodeStatistics.MaxVollume, nodeIndex);
                    case StandardStorageNodeStatisticFieldName.StandardStorageNodeStatistics_TimeToMaximumStorage:
                        return (double)reader.NodeStatistics.GetResult(NodeStatistics.MaxVolumeTime, nodeIndex);
                }
            }
            return Double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            throw new NotImplementedException();
        }
    }
}
