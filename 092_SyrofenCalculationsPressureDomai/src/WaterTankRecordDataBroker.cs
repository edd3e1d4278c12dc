/*
 * Derives time series for a tank's separate inlet from companion entries in the pressure results,
 * found by adding fixed offsets to the tank's element ID. GetValuesOverTime checks through
 * ResultDataConnectionLibrary that the tank has a separate inlet and which companion nodes and
 * links exist. It then reads whole time series from the reader and combines them into grade,
 * headloss, discharge coefficient, relative closure or status arrays. Whenever the reader, the
 * tank node, the field or a needed companion is missing, it returns NaNDoubleArray(scenarioID).
 * The remaining overrides configure the valve characteristics base class for this element.
 */
namespace Syrofen.Calculations.Pressure.Domain {
	using System;
    using System.Globalization;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using Syrofen.Calculations;
	using Syrofen.Calculations.Pressure;
	using Syrofen.Calculations.Pressure.NumericalEngine;
    using Syrofen.Calculations.Pressure.ResultsReader;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Support.Support;

	#region WaterTankRecordDataBroker

	public class WaterTankRecordDataBroker
			: WaterValveCharacteristicsDataBroker {

		public WaterTankRecordDataBroker(IResultDataConnection resultDataConnection)
				: base(resultDataConnection, "IdahoTankResults") {
		}

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName){
		    // The reader is requested with the tank's own element ID. Every later lookup goes
		    // through this one reader, and each branch returns one value per time step of the
		    // series it reads.
		    PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
            if (reader != null) {
                int tankNodeID = elementID;
                // The tank must exist as a node whose name is its ID formatted in the invariant
                // culture; otherwise every field gives NaNDoubleArray.
                if (reader.NodeIDExists(tankNodeID.ToString(CultureInfo.InvariantCulture))) {
                    if (fieldTypeName.Equals("IdahoTankResults_FromHydraulicGrade")) {
                        // The From grade is read at a companion node whose offset depends on
                        // DoesThrottlingTankFakeN3Exist. The headloss branch picks its upstream
                        // node with the same two offsets, so the two fields stay consistent.
                        if (ResultDataConnectionLibrary.IsTankWithSeparateInlet(reader, elementID)) {
                            int tankID2;
                            if (ResultDataConnectionLibrary.DoesThrottlingTankFakeN3Exist(reader, elementID)){
                                tankID2 = elementID + 1921655765;
                            } else {
                                tankID2 = elementID + 1911655765;
                            }
                            return reader.GetHydraulicGradesForAllTimeSteps(tankID2.ToString(CultureInfo.InvariantCulture));
                        }
                        return NaNDoubleArray(scenarioID);
                        
                    } else if (fieldTypeName.Equals("IdahoTankResults_ToHydraulicGrade")){
                        if (ResultDataConnectionLibrary.IsTankWithSeparateInlet(reader, elementID)){
                            // The To grade always uses this one offset. The headloss branch takes
                            // its downstream grade from the same node.
                            int tankID2 = elementID + 1901655765;
                            return reader.GetHydraulicGradesForAllTimeSteps(tankID2.ToString(CultureInfo.InvariantCulture));
                        }
                        return NaNDoubleArray(scenarioID);
                        
                    } else if (fieldTypeName.Equals("IdahoTankResults_InletValveDischargeCoefficient")){
                        if (ResultDataConnectionLibrary.IsTankWithSeparateInlet(reader, elementID)){
                            // This needs the TCV companion link. Its setting for each step is
                            // turned into a coefficient using that link's diameter.
                            if (ResultDataConnectionLibrary.DoesThrottlingTankFakeTCVExist(reader, elementID)){
                                int tankID2 = elementID + 1891655765;
                                int id = tankID2;
                                double[] settings = reader.GetSettingsForAllTimeSteps(id.ToString(CultureInfo.InvariantCulture));
                                int id2 = tankID2;
                                double diameter = (double)reader.GetLinkDiameter(id2.ToString(CultureInfo.InvariantCulture));

                                int numResults = settings.Length;
                                double[] calcVals = new double[numResults];
                                int curIndex = 0;
                                // The do-while runs only when there is at least one setting, so an
                                // empty series returns an empty array, not NaN.
                                if (0 < numResults) {
                                    double convertedDiameter = diameter/12.0;
                                    do {
                                        // Coefficient = sqrt((diameter/12)^4 ×
                                        // CV_CONVERSION_FACTOR / setting). For example, a diameter
                                        // of 12 and a setting equal to CV_CONVERSION_FACTOR give
                                        // 1. A zero setting with a nonzero diameter gives positive
                                        // infinity under floating-point division.
                                        calcVals[curIndex] = Math.Pow(Math.Pow(convertedDiameter, 4.0)*CV_CONVERSION_FACTOR/settings[curIndex], 0.5);
                                        curIndex++;
                                    }
                                    while (curIndex < settings.Length);
                                }
                                return calcVals;
                            }
                            return NaNDoubleArray(scenarioID);
                        }
                        return NaNDoubleArray(scenarioID);
                        
                    } else if (fieldTypeName.Equals("IdahoTankResults_InletValveRelativeClosure")){
                        if (ResultDataConnectionLibrary.IsTankWithSeparateInlet(reader, elementID)){
                            if (ResultDataConnectionLibrary.DoesThrottlingTankFakeTCVExist(reader, elementID)){
                                int tankID2 = elementID + 1891655765;

                                IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
                                scenario.AlternativeID(21);

                                double curSG = (double)reader.LiquidSpecificGravity;

                                int id2 = tankID2;
                                double diameter = reader.GetLinkDiameter(id2.ToString(CultureInfo.InvariantCulture));

                                // Builds the base class's characteristics curve for this scenario
                                // and tank, with the companion link's diameter narrowed to float.
                                ValveCharacteristicsCurve valveCharacteristicsCurve = GetValveCharacteristicsCurve(scenario, elementID, (float)diameter);

                                int id3 = tankID2;
                                // Statuses are indexed by the settings count, so the reader must
                                // return at least as many statuses as settings.
                                double[] statuses = reader.GetStatusesForAllTimeSteps(id3.ToString(CultureInfo.InvariantCulture));

                                int id4 = tankID2;
                                double[] settings = reader.GetSettingsForAllTimeSteps(id4.ToString(CultureInfo.InvariantCulture));

                                int numResults = settings.Length;
                                double[] calcVals = new double[numResults];
                                int curIndex = 0;
                                if (0 < numResults) {
                                    do {
                                        // A step whose status equals StatusNoTorquingForFCV
                                        // reports 100. Any other step scales the curve's closure
                                        // by 100, so a closure of 0.25 reads as 25.
                                        if (statuses[curIndex] == (double)StatusType.StatusNoTorquingForFCV) {
                                            calcVals[curIndex] = 100.0;
                                        } else {
                                            calcVals[curIndex] = valveCharacteristicsCurve.GetRelativeClosureFor(diameter, settings[curIndex])*100.0;
                                        }
                                        curIndex++;
                                    } while (curIndex < settings.Length);
                                }
                                return calcVals;
                            }
                            return NaNDoubleArray(scenarioID);
                        }
                        return NaNDoubleArray(scenarioID);
                        
                    } else if (fieldTypeName.Equals("IdahoTankResults_InletValveHeadloss")){
                        if (ResultDataConnectionLibrary.IsTankWithSeparateInlet(reader, elementID)){
                            // Headloss is the upstream grade minus the downstream grade at each
                            // step. If the PSV companion exists, its statuses are read as well.
                            // Steps whose status maps to 2 through GetValveStatusFrom then report
                            // 0 instead of the difference.
                            bool isThrottlingTank = false;
                            double[] curStatuses = null;
                            if (ResultDataConnectionLibrary.DoesThrottlingTankFakePSVExist(reader, elementID)) {
                                int id11 = elementID + 1881655765;
                                curStatuses = reader.GetStatusesForAllTimeSteps(id11.ToString(CultureInfo.InvariantCulture));
                                isThrottlingTank = true;
                            }
                            // When the N3 companion node exists, the upstream grade comes from it;
                            // otherwise it comes from the node used below. The downstream node is
                            // the same in both cases.
                            if (ResultDataConnectionLibrary.DoesThrottlingTankFakeN3Exist(reader, elementID)){
                                int tankID3 = elementID + 1921655765;
                                int id3 = tankID3;
                                double[] upStream = reader.GetHydraulicGradesForAllTimeSteps(id3.ToString(CultureInfo.InvariantCulture));

                                int tankID4 = elementID + 1901655765;
                                int id4 = tankID4;
                                double[] downStream = reader.GetHydraulicGradesForAllTimeSteps(id4.ToString(CultureInfo.InvariantCulture));

                                // Both grade series, and the PSV statuses when present, are
                                // indexed by the upstream length. For example, upstream 105.0 and
                                // downstream 98.5 give 6.5.
                                int numResults = upStream.Length;
                                double[] calcVals = new double[numResults];
                                int curIndex = 0;
                                if (0 < numResults) {
                                    do {
                                        if (isThrottlingTank) {
                                            if (GetValveStatusFrom(4, curStatuses[curIndex]) == 2) {
                                                calcVals[curIndex] = 0.0;
                                            } else {
                                                calcVals[curIndex] = upStream[curIndex] - downStream[curIndex];
                                            }
                                        } else {
                                            calcVals[curIndex] = upStream[curIndex] - downStream[curIndex];
                                        }
                                        curIndex++;
                                    }
                                    while (curIndex < upStream.Length);
                                }
                                return calcVals;
                            }

                            // Without the N3 node, the upstream grade is taken at the same offset
                            // the From grade field uses in that case.
                            int tankID = elementID + 1911655765;
                            
                            int id5 = tankID;

                            double[] upStream2 = reader.GetHydraulicGradesForAllTimeSteps(id5.ToString(CultureInfo.InvariantCulture));

                            int tankID2 = elementID + 1901655765;
                            int id = tankID2;
                            double[] downStream2 = reader.GetHydraulicGradesForAllTimeSteps(id.ToString(CultureInfo.InvariantCulture));

                            int numResults2 = upStream2.Length;
                            double[] calcVals2 = new double[numResults2];
                            int curIndex2 = 0;
                            if (0 < numResults2) {
                                do {
                                    if (isThrottlingTank) {
                                        if (GetValveStatusFrom(4, curStatuses[curIndex2]) == 2) {
                                            calcVals2[curIndex2] = 0.0;
                                        } else {
                                            calcVals2[curIndex2] = upStream2[curIndex2] - downStream2[curIndex2];
                                        }
                                    } else {
                                        calcVals2[curIndex2] = upStream2[curIndex2] - downStream2[curIndex2];
                                    }
                                    curIndex2++;
                                } while (curIndex2 < upStream2.Length);
                            }
                            return calcVals2;
                        }
                        return NaNDoubleArray(scenarioID);
                        
                    } else if (fieldTypeName.Equals("InletValveStatus")) {
                        if (ResultDataConnectionLibrary.IsTankWithSeparateInlet(reader, elementID)){
                            // The step count comes from reader.TimeSteps, and every status series
                            // read below is indexed by it. A missing PSV or TCV companion counts
                            // as status 1 at every step.
                            int numTimeSteps = reader.TimeSteps.Length;
                            double[] resultData = new double[numTimeSteps];
                            if (ResultDataConnectionLibrary.DoesThrottlingTankFakePSVExist(reader, elementID)){
                                int tankID = elementID + 1881655765;
                                int id4 = tankID;
                                double[] originalNodeResults = reader.GetStatusesForAllTimeSteps(id4.ToString(CultureInfo.InvariantCulture));
                                int curIndex = 0;
                                if (0 < numTimeSteps) {
                                    do {
                                        resultData[curIndex] = GetValveStatusFrom(4, originalNodeResults[curIndex]);
                                        curIndex++;
                                    } while (curIndex < numTimeSteps);
                                }
                            } else {
                                int curIndex = 0;
                                if (0 < numTimeSteps){
                                    do {
                                        resultData[curIndex] = 1.0;
                                        curIndex++;
                                    } while (curIndex < numTimeSteps);
                                }
                            }

                            double[] resultData2 = new double[numTimeSteps];
                            if (ResultDataConnectionLibrary.DoesThrottlingTankFakeTCVExist(reader, elementID)) {
                                int tankID = elementID + 1891655765;
                                int id4 = tankID;
                                double[] originalNodeResults = reader.GetStatusesForAllTimeSteps(id4.ToString(CultureInfo.InvariantCulture));
                                int curIndex = 0;
                                if (0 < numTimeSteps) {
                                    do {
                                        // The TCV status is mapped with a different first argument
                                        // from the PSV status above.
                                        resultData2[curIndex] = GetValveStatusFrom(7, originalNodeResults[curIndex]);
                                        curIndex++;
                                    } while (curIndex < numTimeSteps);
                                }
                            } else {
                                int curIndex = 0;
                                if (0 < numTimeSteps) {
                                    do {
                                        resultData2[curIndex] = 1.0;
                                        curIndex++;
                                    } while (curIndex < numTimeSteps);
                                }
                            }
                            double[] results = new double[numTimeSteps];
                            int curIndex2 = 0;
                            if (0 < numTimeSteps) {
                                do {
                                    // Both statuses are truncated to int. If either is anything
                                    // other than 0 or 1 the result is 2. Otherwise it is 1 only
                                    // when both are 1, so PSV 1 with TCV 0 gives 0.
                                    int resultData3 = (int)resultData[curIndex2];
                                    if (resultData3 == 0) {
                                        int resultData4 = (int)resultData2[curIndex2];
                                        if (resultData4 == 0){
                                            results[curIndex2] = 0.0;
                                        } else if (resultData4 == 1){
                                            results[curIndex2] = 0.0;
                                        } else {
                                            results[curIndex2] = 2.0;
                                        }
                                    } else if (resultData3 == 1) {
                                        int resultData5 = (int)resultData2[curIndex2];
                                        if (resultData5 == 0){
                                            results[curIndex2] = 0.0;
                                        }else if (resultData5 == 1){
                                            results[curIndex2] = 1.0;
                                        }else{
                                            results[curIndex2] = 2.0;
                                        }
                                    }else{
                                        results[curIndex2] = 2.0;
                                    }

                                    curIndex2++;

                                } while (curIndex2 < numTimeSteps);
                                // This return sits inside the time-step guard, so with zero time
                                // steps the field falls through to NaNDoubleArray.
                                return results;
                            }
                        }
                        return NaNDoubleArray(scenarioID);
                    }
                    // A tank that exists but comes with an unrecognised field name also gets
                    // NaNDoubleArray.
                    return NaNDoubleArray(scenarioID);
                }
            }
            return NaNDoubleArray(scenarioID);
		}

        /// <summary>
        /// The bool return is marshalled as a single byte. The tank never applies a minor loss
        /// coefficient.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected override bool UseMinorLossCoefficient(IScenario scenario, int elementID) {
			return false;
		}

		/// <summary>
		/// Returns the same element-type constant for every element ID without using elementID.
		/// </summary>
		protected override int GetDomainElementType(int elementID) {
			return 52;
		}

		/// <summary>
		/// Supplies the inlet valve's discharge coefficient field as the fully open coefficient,
		/// not the field the TCV broker uses.
		/// </summary>
		protected override string FullyOpenDischargeCoefficientFieldName {
			get {
				return "Physical_InletValveDischargeCoefficient";
			}
		}
	}

	#endregion
}
