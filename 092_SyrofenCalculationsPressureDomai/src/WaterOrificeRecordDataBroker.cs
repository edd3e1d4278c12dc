/*
 * Serves time series for an orifice between two pipes, which the reader stores as a link. Once the
 * reader and link are confirmed, the field name selects one of two sources. Discharge, absolute
 * flow, headloss and control status come from the link itself. Hydraulic grade and pressure come
 * from the node at the orifice's from or to end, found by GetDirectedNodeFromID or
 * GetDirectedNodeToID. Unmatched names, missing results or an unknown link all return
 * NaNDoubleArray for the scenario.
 */
using System;
using Syrofen.Calculations.Pressure.ResultsReader;


namespace Syrofen.Calculations.Pressure.Domain
{
    public sealed class WaterOrificeRecordDataBroker : WaterResultRecordDataBrokerBase
    {
        public WaterOrificeRecordDataBroker(Syrofen.Domain.IResultDataConnection resultDataConnection)
            : base ( resultDataConnection, "IdahoOrificeBetweenTwoPipesResults" )
        {
        }


        public sealed override Array GetValuesOverTime(int elementID,
                                                int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader = 
                    WaterDataConnection.OutputReader(scenarioID, elementID);

            if (reader != null)    // Results present.
            {
                
                // IDs are formatted with the invariant culture, so the key string does not depend
                // on the thread's culture settings.
                if(reader.LinkIDExists(elementID.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                {
                    
                    if (fieldTypeName.Equals("IdahoOrificeBetweenTwoPipesResults_Discharge"))
                    {
                        return (reader.GetFlowsForAllTimeSteps(elementID.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    }
                    else if (fieldTypeName.Equals("IdahoOrificeBetweenTwoPipesResults_Headloss"))
                    {
                        return (reader.GetHeadlossesForAllTimeSteps(elementID.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    }
                    else if (fieldTypeName.Equals("IdahoOrificeBetweenTwoPipesResults_FromHydraulicGrade"))
                    {
                        // The end node's ID, not the orifice's, keys the grade lookup. The node
                        // comes from GetDirectedNodeFromID.
                        int directedFromNode = GetDirectedNodeFromID(elementID);
                        return (reader.GetHydraulicGradesForAllTimeSteps(directedFromNode.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    }
                    else if (fieldTypeName.Equals("IdahoOrificeBetweenTwoPipesResults_ToHydraulicGrade"))
                    {
                        int directedToNode = GetDirectedNodeToID(elementID);
                        return (reader.GetHydraulicGradesForAllTimeSteps(directedToNode.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    }
                    else if (fieldTypeName.Equals("IdahoOrificeBetweenTwoPipesResults_FromPressure"))
                    {
                        int directedFromNode = GetDirectedNodeFromID(elementID);
                        return (reader.GetPressuresForAllTimeSteps(directedFromNode.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    }
                    else if (fieldTypeName.Equals("IdahoOrificeBetweenTwoPipesResults_ToPressure"))
                    {
                        int directedToNode = GetDirectedNodeToID(elementID);
                        return (reader.GetPressuresForAllTimeSteps(directedToNode.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    }
                    else if (fieldTypeName.Equals("IdahoOrificeBetweenTwoPipesResults_AbsoluteFlow"))
                    {
                        // Applies Math.Abs at every step, so no entry is negative; a NaN entry
                        // stays NaN.
                        double[] flows =
                            reader.GetFlowsForAllTimeSteps(elementID.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        for (int i = 0; i < flows.Length; i++)
                        {
                            flows[i] = Math.Abs(flows[i]);
                        }
                        return (flows);
                    }
                    else if(fieldTypeName.Equals("ValveResultControlStatus"))
                    {
                        double[] statuses = reader.GetStatusesForAllTimeSteps(elementID.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        int[] valves = new int[statuses.Length];
                        // The link type is read once and passed with each step's status to
                        // GetValveStatusFrom. Each call yields an int, so this field returns an
                        // int array.
                        int type = reader.GetLinkType(elementID.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        
                        for (int i = 0; i < statuses.Length; i++)
                        {
                            valves[i] = GetValveStatusFrom(type, statuses[i]);
                        }

                        return valves;
                    }
                    else    
                    {
                        // Unlisted field names on a known link return NaN rather than throwing,
                        // unlike the node and PDD brokers.
                        return (NaNDoubleArray(scenarioID));
                    }
                }

                
            }

            return (NaNDoubleArray(scenarioID));
        }

    }
}
