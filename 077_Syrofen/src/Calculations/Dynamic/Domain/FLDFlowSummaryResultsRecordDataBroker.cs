/*
 * Turns flow rates into cumulative volumes: each reported time step's flow is multiplied by the
 * scenario's output increment in seconds and summed, with NaN flows counted as zero. Flows come
 * from the BasicFlowResults broker when the output reader knows the element as a link, and from
 * FlowOutResults otherwise. GetValue sums backwards from the requested step to step 1, and
 * GetValuesOverTime builds the running total for every step. GetValuesForElementIDs sets a cached
 * step size so its repeated GetValue calls skip the lookup. The min/max override for total
 * hydrograph volume takes each element's volume at the last time step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.Domain;
using Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
    public class FLDFlowSummaryResultsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        /// <summary>
        /// Output increment in seconds, held only for the length of a bulk call; NaN means GetValue
        /// must fetch it from the connection.
        /// </summary>
        double m_timeStepSizeCached = double.NaN;

        public FLDFlowSummaryResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "FlowSummaryResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // Inside GetValuesForElementIDs the cached size is used; a standalone call looks it up
            // from the scenario each time.
            double timeStepSize = m_timeStepSizeCached;
            if (double.IsNaN(timeStepSize))
            {
                timeStepSize = FLDResultDataConnection.TimeStepOutputIncrementInSeconds(scenarioID);
            }

            return GetCumulativeVolume(elementID, scenarioID, fieldTypeName, timeStep, timeStepSize);
        }

        protected double GetCumulativeVolume(int elementID, int scenarioID,
            string fieldTypeName, int timeStep, double timeStepSizeInSecs)
        {
            IResultRecordDataBroker hydrographOutResults = this.ResultDataConnection.ResultRecordDataBroker(
                "FlowOutResults");
            IResultRecordDataBroker linkResults = this.ResultDataConnection.ResultRecordDataBroker(
                "BasicFlowResults");
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);

            double cumulativeVolume = 0;

            // Step 0 is never added, so timeStep 0 gives 0. Example: timeStep 3, increment 60 s,
            // flows 2, NaN and 4 at steps 1 to 3 give 2*60 + 0 + 4*60 = 360.
            for (int i = timeStep; i >= 1; --i)
            {
                double flow = 0;

                if (reader.IsLinkValid(elementID))
                {
                    flow = (double)linkResults.GetValue(elementID, scenarioID,
                        "BasicFlowResults_Flow", i);
                }
                else
                {
                    flow = (double)hydrographOutResults.GetValue(elementID, scenarioID,
                        "FlowOutResults_TotalFlowOut", i);
                }
                
                // A missing flow adds nothing instead of turning the whole total into NaN.
                if (double.IsNaN(flow))
                {
                    flow = 0;
                }
               
                cumulativeVolume += flow * timeStepSizeInSecs;
            }
           

            return cumulativeVolume;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            m_timeStepSizeCached = FLDResultDataConnection.TimeStepOutputIncrementInSeconds(scenarioID);

            IResultRecordDataBroker hydrographOutResults = this.ResultDataConnection.ResultRecordDataBroker(
                "FlowOutResults");
            IResultRecordDataBroker linkResults = this.ResultDataConnection.ResultRecordDataBroker(
                "BasicFlowResults");
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);

            // The array length follows the scenario's NaN array; only index 0 is set directly, and
            // the loop fills the rest.
            double[] result = NaNDoubleArray(scenarioID);

            result[0] = 0.0;
            for (int i = 1; i < result.Length; ++i)
            {
                double flow = 0;

                if (reader.IsLinkValid(elementID))
                {
                    flow = (double)linkResults.GetValue(elementID, scenarioID,
                        "BasicFlowResults_Flow", i);
                }
                else
                {
                    flow = (double)hydrographOutResults.GetValue(elementID, scenarioID,
                        "FlowOutResults_TotalFlowOut", i);
                }
                
                if (double.IsNaN(flow))
                {
                    flow = 0;
                }

                // Each entry is the previous total plus this step's volume, so entry i matches
                // what GetValue returns for timeStep i.
                result[i] = result[i - 1] + (flow * m_timeStepSizeCached);
            }

            // Clearing the cache makes later single GetValue calls, possibly for another scenario,
            // fetch the increment again.
            m_timeStepSizeCached = double.NaN;

            return result;
        }

        public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            m_timeStepSizeCached = FLDResultDataConnection.TimeStepOutputIncrementInSeconds(scenarioID);

            IDictionary result = null;
            IFieldType fieldType = ResultDataConnection.DomainDataSet.DomainDataSetType()
                .ResultRecordType(this.ResultRecordTypeName).FieldType(fieldTypeName);

            // The dictionary is typed from the field's data type and sized to the ID count; a
            // duplicate ID overwrites its earlier entry.
            result = TypeLibrary.NewTypedDictionaryFor(fieldType.FieldDataType(), elementIDs.Count);
            for (int i = 0; i < elementIDs.Count; ++i)
            {
                result[elementIDs[i]] = GetValue(elementIDs[i], scenarioID, fieldTypeName, timeStep);
            }

            m_timeStepSizeCached = double.NaN;
            return result;
        }


        protected override Boolean GetMinMaxValues(
            int scenarioID, HmIDCollection elementIDs,
            string fieldTypeName, HmIDCollection domainElementTypeIDs,
            ref double max, ref double min)
        {
            bool missingResults = false;

            // Only the total hydrograph volume takes the cumulative path; every other field keeps
            // the base class behaviour.
            if (fieldTypeName == "FlowSummaryResults_TotalHydrographVolume")
            {
                missingResults = GetMinMaxCumulativeVolume(scenarioID, elementIDs, out max, out min);
            }
            else
            {
                return base.GetMinMaxValues(scenarioID, elementIDs, fieldTypeName,
                    domainElementTypeIDs, ref max, ref min);
            }
            return missingResults;
        }

        protected bool GetMinMaxCumulativeVolume(int scenarioID, HmIDCollection elementIDs, out double max, out double min)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);

            // Max starts at double.MinValue so any computed volume replaces it, and min is fixed
            // at 0.
            max = double.MinValue;
            min = 0;
            // The last index of the scenario's time steps is passed as the time step, so each
            // element's value is its total volume over the whole run.
            int lastTimeStepIndex = this.ResultDataConnection.TimeStepsInSeconds(scenarioID).Length - 1;

            IHmIDToDoubleDictionary lastResultValues = 
                (IHmIDToDoubleDictionary)this.GetValuesForElementIDs(elementIDs, scenarioID,
                "FlowSummaryResults_TotalHydrographVolume",
                lastTimeStepIndex); // the time index of the last time step

            for (int i = 0; i < elementIDs.Count; ++i)
            {
                double value = lastResultValues[elementIDs[i]];

                max = Math.Max(value, max);
            }

            // if there are no values then set the overall max and min to zero, otherwise
            // use the calculated values.
            if (max == double.MinValue)
            {
                max = min = 0;
            }

            return true;
        }
    }
}
