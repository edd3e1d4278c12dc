/*
 * Answers flow-statistics result fields (peak flow and the time of that peak) for one element in
 * one scenario, choosing the data source by the element's domain type. Catchments are answered
 * from the scenario's hydrograph output reader. Lateral links are answered as their start node, by
 * calling GetValue again with that node's ID. Every other element is looked up in the dynamic
 * output reader, through its gutter index if it has one and otherwise through a section between
 * the link's first and last sections. The constructor resolves the lateral link start-node field
 * once, and GetValue reads it on every lateral-link call.
 */
using System;
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Dynamic.Domain
{
    public class FLDFlowStatisticsResultsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        /// <summary>
        /// Field on the lateral link manager holding each lateral link's topology start node ID;
        /// resolved once in the constructor.
        /// </summary>
        private IField m_lateralStartNodeIDField;

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            DWOutputReader OutputReader = this.FLDResultDataConnection.OutputReader(scenarioID);
            DomainElementType domainElementTypeID = (DomainElementType)this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            if (domainElementTypeID == DomainElementType.CatchmentElementManager)
            {
                switch (fieldTypeName)
                {
                    case "FlowStatisticsResults_MaxFlow":
                        return this.GetHydrographPeakFlow(elementID, scenarioID);
                    case "FlowStatisticsResults_TimeToMaxFlow":
                        return this.GetHydrographTimeToPeak(elementID, scenarioID);
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
            else if (domainElementTypeID == DomainElementType.LateralLinkElementManager)
            {
                // A lateral link has no flow statistics of its own, so the call recurses with its
                // start node ID and the same field and time step; whatever branch that node's type
                // selects gives the answer.
                int val = (int)m_lateralStartNodeIDField.GetValue(elementID);

                return GetValue(val, scenarioID, fieldTypeName, timeStep);
            }
            else
            {
                DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
                // A closed reader, or an element the reader does not recognise as a link, yields
                // NaN instead of an exception, while an unknown field name on a valid link throws.
                if (reader.IsOpen() && reader.IsLinkValid(elementID))
                {
                    int netIndex;
                    if (reader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(elementID))
                    {
                        netIndex = (int)reader.ElementIDIndexMap.GutterIdGutterIndexMap[elementID];
                    }
                    else
                    {
                        // Non-gutter links use the section halfway between their first and last
                        // sections, by integer division: first 10 and last 15 give 25 / 2 = 12.
                        netIndex = ((int)reader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[elementID] + (int)reader.ElementIDIndexMap.LinkIdLastSectionIndexMap[elementID]) / 2;
                    }
                    switch (fieldTypeName)
                    {
                        case "FlowStatisticsResults_MaxFlow":
                            {
                                if (reader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(elementID))
                                {
                                    // The statistics give the time index at which this gutter's
                                    // flow peaked; the discharge out at that same index is the
                                    // peak value.
                                    int index = reader.Statistics.GetTimeIndexOfGutterMaxFlow(netIndex);
                                    return reader.DynamicResults.GetDoubleGutterResult(
                                        index, netIndex, GutterResultFields.Discharge_Out);
                                }
                                else
                                {
                                    int index = reader.Statistics.GetTimeIndexOfSectionMaxFlow(netIndex);
                                    return reader.DynamicResults.GetDoubleSectionResult(
                                        index, netIndex, SectionResultFields.Discharge_Out);
                                }
                            }
                        case "FlowStatisticsResults_TimeToMaxFlow":
                            {
                                int index;
                                if (reader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(elementID))
                                {
                                    index = reader.Statistics.GetTimeIndexOfGutterMaxFlow(netIndex);
                                }
                                else
                                {
                                    index = reader.Statistics.GetTimeIndexOfSectionMaxFlow(netIndex);
                                }
                                // The peak's time index is turned into a time value for this
                                // scenario instead of being returned as a raw index.
                                return this.ConverResultTimeIndexToTime(scenarioID, index);
                            }
                        default:
                            throw new IndexOutOfRangeException();
                    }
                }
                else
                {
                    return double.NaN;
                }
            }
        }


        /// <summary>
        /// Flow statistics are single values per element, so no time series is offered and any call
        /// throws.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            throw new NotSupportedException();
        }

        public FLDFlowStatisticsResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "FlowStatisticsResults")
        {
            m_lateralStartNodeIDField = resultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.LateralLinkElementManager)
                .DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
        }

        /// <summary>
        /// Catchment peak values come from the hydrograph output reader of the given scenario,
        /// which is also passed the scenario ID.
        /// </summary>
        private double GetHydrographPeakFlow(int aintCatchmentId, int aintScenarioId)
        {
            return FLDResultDataConnection.DMWHydrographOutputReader(aintScenarioId).GetHydrographPeakFlow(aintCatchmentId, aintScenarioId);
        }
        private double GetHydrographTimeToPeak(int aintCatchmentId, int aintScenarioId)
        {
            return FLDResultDataConnection.DMWHydrographOutputReader(aintScenarioId).GetHydrographPeakTime(aintCatchmentId, aintScenarioId);
        }
    }
}
