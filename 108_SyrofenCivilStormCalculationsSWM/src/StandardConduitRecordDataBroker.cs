/*
 * Serves roadway overtopping flow for conduits from the dynamic link results of the scenario's SW2
 * reader. It answers either one time step or a whole series. Both entry points need an open reader
 * and a link that is mapped into the SWMM model; otherwise they give NaN or an all-NaN series.
 * GetValuesOverTime builds the series by calling GetLinkValue once per time step with the same
 * reader. Every other field name resolves to NaN.
 */
using System;

using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class StandardConduitRecordDataBroker : SWMMResultRecordDataBrokerBase
    {        
        /// <summary>
        /// For a mapped link with an open reader the value comes from GetLinkValue; every other
        /// combination ends in NaN.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SW2ResultReader sw2reader = this.SWMMResultDataConnection.SWOutputReader(scenarioID);
            if (sw2reader.IsOpen() && this.SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                return GetLinkValue(elementID, scenarioID, fieldTypeName, timeStep, sw2reader);
            }
            if ( (fieldTypeName == "StandardConduitResults_CalculatedDesignCapacity")
            || (fieldTypeName == "StandardConduitResults_ExcessDesignCapacity") 
            || (fieldTypeName == "StandardConduitResults_ExcessFullCapacity")
            || (fieldTypeName == "StandardConduitResults_FlowDesignCapacityRatio") 
            || (fieldTypeName == "StandardConduitResults_FlowFullCapacityRatio") 
            || (fieldTypeName == "StandardConduitResults_FullCapacity"))
            {
                return Double.NaN;
            }
            return Double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            SW2ResultReader sw2reader = this.SWMMResultDataConnection.SWOutputReader(scenarioID);
            if (fieldTypeName == "StandardConduitResults_RoadwayOvertoppingFlow")
            {
                if (!sw2reader.IsOpen() || !this.SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
                {
                    // A closed reader or an unmapped link yields all NaN values rather than throwing.
                    return NaNDoubleArray(scenarioID);
                }
                // The length is taken from NaNDoubleArray, so the series has one entry per
                // scenario time step and matches the fallback. For example, a scenario with 97
                // steps calls GetLinkValue for steps 0 through 96.
                double[] values = new double[NaNDoubleArray(scenarioID).Length];
                for (int i = 0; i < values.Length; i++)
                {
                    // The cast holds because GetLinkValue returns a boxed double on both of its
                    // paths.
                    double result = (double)GetLinkValue(elementID, scenarioID, fieldTypeName, i, sw2reader);
                    values[i] = result;
                }
                return values;
            }
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// This method will return a single Link attribute for a given Link Index and
        /// Time.
        /// </summary>
        private object GetLinkValue(int elementID, int scenarioID, string fieldTypeName, int timeStep, ISW2ResultReader sw2reader)
        {
            // Converts the element ID to the link's position in the SWMM output, which is what the
            // dynamic results are indexed by.
            int elementIndex = this.SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            if (fieldTypeName == "StandardConduitResults_RoadwayOvertoppingFlow")
            {
                return RoadwayFlow(timeStep, elementIndex, sw2reader);
            }
            return double.NaN;
        }

        private double RoadwayFlow(int timeStep, int elementIndex, ISW2ResultReader sw2reader)
        {
            // Reads the roadway overtopping column for one link at one step; the step must be
            // within the reader's stored steps.
            return sw2reader.DynamicResults.GetLinkValueAtTime(timeStep, elementIndex, SW2LinkResults.RoadwayOvertoppingFlow);
        }

        public StandardConduitRecordDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StandardConduitResults")
        {
        }
    }
}
