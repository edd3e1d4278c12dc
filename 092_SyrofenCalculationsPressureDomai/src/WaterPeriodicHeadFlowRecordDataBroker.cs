/*
 * Serves the calculated discharge of a periodic head-flow element, read from the reader's node
 * demand series for that element ID. Missing results, an unknown node ID or any other field name
 * all return NaNDoubleArray for the scenario, so no field name leads to an exception here.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Globalization;
using Syrofen.Calculations.Pressure.ResultsReader;


namespace Syrofen.Calculations.Pressure.Domain
{
    public sealed class WaterPeriodicHeadFlowRecordDataBroker :   WaterResultRecordDataBrokerBase
    {
        public WaterPeriodicHeadFlowRecordDataBroker(
                Syrofen.Domain.IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoPeriodicHeadFlowResults")
        {
        }


        public sealed override Array GetValuesOverTime(
                int elementID,
                    int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader =
                 WaterDataConnection.OutputReader(scenarioID, elementID);

            if (reader != null)    // Results present.
            {
                if(reader.NodeIDExists(elementID.ToString(CultureInfo.InvariantCulture)))
                {
                    if (fieldTypeName.Equals("IdahoPeriodicHeadFlowResults_CalculatedDischarge"))
                    {
                        // The element is checked as a node, and its discharge comes from that
                        // node's demand series.
                        return (reader.GetDemandsForAllTimeSteps(elementID.ToString()));
                    }
                    else
                    {
                        return NaNDoubleArray(scenarioID);
                    }
                }
            }

            return NaNDoubleArray(scenarioID);
        }
    }
}
