/*
 * Serves sanitary flow results for gravity nodes, pressure nodes and boundaries from the
 * scenario's gravity output reader: population, service area, base load and adjusted population.
 * GetValue chooses a source by element kind. Gravity nodes read the hydraulic result at a
 * translated time-step index. Pressure nodes and boundaries read per-node maps from an EPS header
 * when one is present, and otherwise ask the reader directly. GetValuesOverTime wraps a single
 * GetValue at time step 0 for non-EPS readers, and returns the base class's NaN array for EPS
 * readers or a closed reader.
 */
namespace Syrofen.Calculations.Zendadex.Domain
{
    using Syrofen.Calculations.StormSewer.Domain;
    using Syrofen.Calculations.StormSewer.OutputReader;
    using Syrofen.Domain;
    using System;
    using Syrofen.Calculations.Zendadex.OutputReader;

    public class SewerGravityConduitSanitaryResultsDataBroker : StormSewerResultRecordDataBrokerBase
    {
        /// <summary>
        /// Registers the broker under the "SanitaryFlowResults" prefix, which begins every field
        /// name compared below.
        /// </summary>
        public SewerGravityConduitSanitaryResultsDataBroker(IResultDataConnection resultDataConnection) : base(resultDataConnection, "SanitaryFlowResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The connection's reader is cast to the wrapper, which is then asked for the
            // scenario's concrete gravity reader; an explicit cast throws if the connection
            // returns another type.
            IGravityOutputReaderWrapper reader = (IGravityOutputReaderWrapper) base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase base3 = reader.GetOutputReaderFor(scenarioID);
            if (base3.IsOpen())
            {
                // Maps the caller's time step to the reader's hydraulic index; -1 means the step
                // has no hydraulic counterpart, and a gravity node then yields NaN.
                int num = ((ZendadexResultDataConnection) base.StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
                if (base3.IsGravityNodeValid(elementID))
                {
                    if (num == -1)
                    {
                        return double.NaN;
                    }
                    return base3.GetDoubleResult(num, ElementResultType.GravityNode, elementID, fieldTypeName);
                }
                // Pressure nodes and boundaries share one path; an ID that matches none of the
                // three kinds falls through to NaN.
                if (base3.IsPressureNodeValid(elementID) || base3.IsBoundaryValid(elementID))
                {
                    // An EPS header carries per-node maps, so these four values come from the
                    // header and ignore the time step.
                    if (base3.Header is SewerGravityEPSOutputHeaderReader)
                    {
                        SewerGravityEPSOutputHeaderReader header = (SewerGravityEPSOutputHeaderReader) base3.Header;
                        switch (fieldTypeName)
                        {
                            case "SanitaryFlowResults_SanitaryPopulation":
                                // An element missing from a map reports 0.0 rather than NaN, while
                                // a field name outside the four known ones reports NaN.
                                if (header.PressureNodeIdPopulationMap.Contains(elementID))
                                {
                                    return header.PressureNodeIdPopulationMap[elementID];
                                }
                                return 0.0;

                            case "SanitaryFlowResults_SanitaryServiceArea":
                                if (header.PressureNodeIdServiceAreaMap.Contains(elementID))
                                {
                                    return header.PressureNodeIdServiceAreaMap[elementID];
                                }
                                return 0.0;

                            case "SanitaryFlowResults_SanitaryBaseLoad":
                                if (header.PressureNodeIdBaseLoadMap.Contains(elementID))
                                {
                                    return header.PressureNodeIdBaseLoadMap[elementID];
                                }
                                return 0.0;

                            case "SanitaryFlowResults_SanitaryAdjustedPopulation":
                                if (header.PressureNodeIdAdjustedPopulationMap.Contains(elementID))
                                {
                                    return header.PressureNodeIdAdjustedPopulationMap[elementID];
                                }
                                return 0.0;

                            default:
                                return double.NaN;
                        }
                    }
                    // Without an EPS header, only the four sanitary fields are read from the
                    // reader as pressure-node results; any other field name ends in NaN.
                    if ((((fieldTypeName == "SanitaryFlowResults_SanitaryPopulation") || (fieldTypeName == "SanitaryFlowResults_SanitaryServiceArea")) || (fieldTypeName == "SanitaryFlowResults_SanitaryBaseLoad")) || (fieldTypeName == "SanitaryFlowResults_SanitaryAdjustedPopulation"))
                    {
                        return base3.GetDoubleResult(timeStep, ElementResultType.PressureNode, elementID, fieldTypeName);
                    }
                }
            }
            return double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper reader = (IGravityOutputReaderWrapper) base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase base2 = reader.GetOutputReaderFor(scenarioID);
            if (base2.IsOpen())
            {
                if (!(base2 is SewerGravityEPSOutputReader))
                {
                    object obj2 = this.GetValue(elementID, scenarioID, fieldTypeName, 0);
                    return new double[] { Convert.ToDouble(obj2) };
                }
                // EPS readers get no series from this broker, only the base class's NaN array for
                // the scenario.
                return base.NaNDoubleArray(scenarioID);
            }
            return base.NaNDoubleArray(scenarioID);
        }
    }
}
