/*
 * Returns fire flow results for one node in one scenario, read from the fire flow output reader of
 * the water result connection. GetValue gets that reader for the scenario and checks that the
 * node's ID, in string form, is in the results. It then tests the field name against a fixed list,
 * and each match returns one reader value, with flags turned into booleans and junction IDs passed
 * through GetRealElementIDForFakeIDUniversal. A missing reader or node gives NaN, while a field
 * outside the list for a known node throws IndexOutOfRangeException. No time series is kept, so
 * every over-time request gets a NaN array.
 */
namespace Syrofen.Calculations.Pressure.Domain {
    using System;
	using Syrofen.Calculations.Pressure.ResultsReader;
	using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects.Water;

    public sealed class WaterFireFlowNodeRecordDataBroker : WaterResultRecordDataBrokerBase {
        public WaterFireFlowNodeRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoFireFlowResults") {}

        /// <summary>
        /// The value is boxed, so callers may get a bool, an int, whatever the reader returns, or a
        /// double NaN, depending on the field. timeStep is not read, so the result is the same for
        /// every time step.
        /// </summary>
        public sealed override object GetValue(int elementID,
                                               int scenarioID,
                                               string fieldTypeName,
                                               int timeStep) {
            PressureResultsReader reader = null;
            // The as cast gives null for any other connection type, which leaves reader null and
            // sends the call to the NaN return at the end.
            WaterResultDataConnection resultDataConnection =
                                        WaterDataConnection
                                        as WaterResultDataConnection;
            if(resultDataConnection != null) {
                reader = resultDataConnection.FireFlowResultsOutputReader(
                                                                        scenarioID);
            }
            if (reader != null) {
                // The reader is keyed by the element ID's string form, and every getter below
                // takes that same string.
                if(reader.FireFlowIDExists(elementID.ToString())) {
    
                    if(fieldTypeName.Equals(
                        WaterResultFields.IdahoFireFlowResults_SatisfiesFireFlowConstraints)) {
                            // The stored flag is compared with 1, so 1 gives true and any other
                            // value, 0 included, gives false. The balanced flag below follows the
                            // same rule.
                            return (1 == reader.GetSatisfiesConstraints(elementID.ToString()));
                        }
    
                    if(fieldTypeName.Equals(
                        WaterResultFields.IdahoFireFlowResults_AvailableFireFlow)) {
                            return reader.GetAvailableFireFlow(elementID.ToString());
                        }
    
                    if(fieldTypeName.Equals(
                        WaterResultFields.IdahoFireFlowResults_CalculatedResidualPressure)) {
                            return reader.GetResidualPressure(elementID.ToString());
                        }
    
                    if(fieldTypeName.Equals(
                        WaterResultFields.IdahoFireFlowResults_CalculatedMinimumZonePressure)) {
                            return reader.GetMinimumZonePressure(elementID.ToString());
                        }
    
                    if(fieldTypeName.Equals(
                        WaterResultFields.IdahoFireFlowResults_MinimumZoneJunction)) {
                            // The reader's junction value is converted with Convert.ToInt32 and
                            // then passed through GetRealElementIDForFakeIDUniversal, so the
                            // caller gets what that method returns rather than the raw number. The
                            // two other junction fields below do the same.
                            int junctionID = Convert.ToInt32(
                                    reader.
                                        GetMinimumZoneJunction(elementID.ToString()));
                            return GetRealElementIDForFakeIDUniversal(junctionID);
                        }
    
                    if(fieldTypeName.Equals(
                        WaterResultFields.IdahoFireFlowResults_CalculatedMinimumSystemPressure)) {
                            return reader.GetMinimumSystemPressure(elementID.ToString());
                        }
    
                    if(fieldTypeName.Equals(
                        WaterResultFields.IdahoFireFlowResults_MinimumSystemJunction)) {
                            int junctionID = Convert.ToInt32(
                                    reader.
                                        GetMinimumSystemJunction(elementID.ToString()));
                            return GetRealElementIDForFakeIDUniversal(junctionID);
                        }
    
                    if(fieldTypeName.Equals(
                        WaterResultFields.IdahoFireFlowResults_FireFlowBalanced)) {
                            return reader.GetBalancedFlag(
                                                elementID.ToString()) == 1 ?
                                                true : false;
                        }
    
                    if (fieldTypeName.Equals(
                        WaterResultFields.IdahoFireFlowResults_FireFlowIterations)) {
                            return reader.GetNumberOfIterations(elementID.ToString());
                        }

                    if (fieldTypeName.Equals(WaterResultFields.IdahoFireFlowResults_TotalFlowNeeded)) {
                        return reader.GetTotalNeededFlow(elementID.ToString());
                    }

                    if(fieldTypeName.Equals(WaterResultFields.IdahoFireFlowResults_TotalFlowAvailable)) {
                            return reader.GetTotalAvailableFlow(elementID.ToString());
                        }
    
                    if(fieldTypeName.Equals(
                        WaterResultFields.IdahoFireFlowResults_TotalFireFlowUpperLimit)) {
                            return reader.GetTotalFlowUpperLimit(elementID.ToString());
                        }
    
                    if(fieldTypeName.Equals(
                        WaterResultFields.IdahoFireFlowResults_TotalNeededMinimumZoneJunction)) {
                            int junctionID = Convert.ToInt32(
                                reader.
                                    GetTotalNeededMinimumZoneJunction(elementID.ToString()));
                            return GetRealElementIDForFakeIDUniversal(junctionID);
                        }

                    if(fieldTypeName.Equals(WaterResultFields.IdahoFireFlowResults_TotalNeededResidualPressure)) {
                        return reader.GetTotalNeededResidualPressure(elementID.ToString());
                    }

                    if(fieldTypeName.Equals(WaterResultFields.IdahoFireFlowResults_TotalNeededMinimumZonePressure)) {
                        return reader.GetTotalNeededMinimumZonePressure(elementID.ToString());
                    }

                    if(fieldTypeName.Equals(WaterResultFields.IdahoFireFlowResults_MaxFireVelocityPipeID)) {
                        // A null pipe ID gives NaN, so this field boxes either an int or a double.
                        string pipeID = reader.GetMaxFireVelocityPipeID(elementID.ToString());
                        if(pipeID != null) {
                            return Convert.ToInt32(pipeID);
                        } else {
                            return Double.NaN;
                        }
                    }

                    // The velocity is only read when the node has a max-velocity pipe ID. The else
                    // of this last test is where every field name not matched above ends up.
                    if(fieldTypeName.Equals(WaterResultFields.IdahoFireFlowResults_MaxFireFlowVelcocityOfPipe)) {
                        string pipeID = reader.GetMaxFireVelocityPipeID(elementID.ToString());
                        if(pipeID == null) {
                            return Double.NaN;
                        } else {
                            return reader.GetMaxFireVelocityOfPipe(elementID.ToString());
                        }
                    } else {
						throw new IndexOutOfRangeException();
					}
                }
            }
            // Reached when there is no reader for the scenario or the node is not among its fire
            // flow results.
            return Double.NaN;
        }

        public sealed override Array GetValuesOverTime(int elementID,
                                                       int scenarioID,
                                                       string fieldTypeName) {
            // Every element and field gets the same NaNDoubleArray result for the scenario.
            return NaNDoubleArray(scenarioID);
        }

    }
}
