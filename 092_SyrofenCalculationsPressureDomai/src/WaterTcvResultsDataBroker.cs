/*
 * Produces per-time-step results for a TCV link from the scenario's pressure results. Fields cover
 * the raw headloss setting, a discharge coefficient from that setting and the link diameter, and a
 * relative closure from the base class's characteristics curve. A missing reader, an absent link
 * or an unknown field gives NaNDoubleArray(scenarioID). The remaining overrides configure the
 * valve characteristics base class for this element.
 */
namespace Syrofen.Calculations.Pressure.Domain {
	using System;
	using System.Windows.Forms;
	using Syrofen.Calculations;
	using Syrofen.Calculations.Pressure;
	using Syrofen.Calculations.Pressure.NumericalEngine;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Support.User;

	#region WaterTcvResultsRecordDataBroker

	public sealed class WaterTcvResultsDataBroker
			: WaterValveCharacteristicsDataBroker {

		public WaterTcvResultsDataBroker(IResultDataConnection resultDataConnection)
				: base(resultDataConnection, "IdahoTcvResults") {
		}
        //control valve calc stuff
        public sealed override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName){
		    ResultsReader.PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
		    if (reader != null){
		        int elementid = elementID;
		        // The link is looked up by elementID itself with no offset, using the current
		        // culture's int formatting.
		        if (reader.LinkIDExists(elementid.ToString())) {
		            if (fieldTypeName.Equals("IdahoTcvResults_CalculatedHeadlossSetting")){
                        int id = elementID;
                        // The headloss setting is returned exactly as the reader gives it, with no
                        // conversion.
                        return reader.GetSettingsForAllTimeSteps(id.ToString());
                    }

                    if (fieldTypeName.Equals("IdahoTcvResults_CalculatedDischargeCoefficientSetting")){
                        double curSG = (double) reader.LiquidSpecificGravity;

                        int id = elementID;
                        double[] settings = reader.GetSettingsForAllTimeSteps(id.ToString());

                        int id2 = elementID;
                        double diameter = (double) reader.GetLinkDiameter(id2.ToString());

                        int numResults = settings.Length;
                        double[] calcVals = new double[numResults];
                        int curIndex = 0;
                        // Same formula as the tank's inlet valve: sqrt((diameter/12)^4 ×
                        // CV_CONVERSION_FACTOR / setting). An empty settings series returns an
                        // empty array.
                        while (curIndex < numResults) {
                            double convertedDiameter = diameter/12.0;
                            calcVals[curIndex] = Math.Pow(Math.Pow(convertedDiameter, 4.0)
                                *CV_CONVERSION_FACTOR/settings[curIndex], 0.5);

                            curIndex++;
                        }
                        return calcVals;
                    }

                    if (fieldTypeName.Equals("IdahoTcvResults_CalculatedRelativeClosure")) {
                        IScenario scen = (IScenario) ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
                        scen.AlternativeID(21);

                        double curSG = (double) reader.LiquidSpecificGravity;

                        int id4 = elementID;
                        double diameter = reader.GetLinkDiameter(id4.ToString());

                        // The curve comes from the base class and is built for this scenario and
                        // link, with the diameter narrowed to float.
                        ValveCharacteristicsCurve valveCharacteristicsCurve = GetValveCharacteristicsCurve(scen, elementID, (float)diameter);

                        int id5 = elementID;
                        double[] statuses = reader.GetStatusesForAllTimeSteps(id5.ToString());

                        int id6 = elementID;
                        double[] settings2 = reader.GetSettingsForAllTimeSteps(id6.ToString());

                        int numResults = settings2.Length;
                        double[] calcVals = new double[numResults];
                        int curIndex = 0;
                        if (0 < numResults) {
                            // Runs once for each setting, and statuses are indexed alongside, so
                            // there must be at least as many statuses as settings. A
                            // StatusNoTorquingForFCV step reports 100; any other step reports the
                            // curve's closure times 100.
                            while(true) {
                                if (statuses[curIndex] == (double) StatusType.StatusNoTorquingForFCV) {
                                    calcVals[curIndex] = 100.0;

                                } else {
                                    calcVals[curIndex] = valveCharacteristicsCurve.GetRelativeClosureFor(diameter, settings2[curIndex])*100.0;
                                }
                                curIndex++;
                                if (curIndex >= settings2.Length) {
                                    break;
                                }
                            }
                        }
                        return calcVals;
                    }
                    // A link that exists but comes with an unrecognised field name gets
                    // NaNDoubleArray.
                    return NaNDoubleArray(scenarioID);
                }

            }
            return NaNDoubleArray(scenarioID);
        }

        // The engine reports this valve's setting as a headloss (minor loss) coefficient.
		protected sealed override bool UseMinorLossCoefficient(IScenario scenario, int elementID) {
			return true;
		}

		/// <summary>
		/// Returns one constant for every element, ignoring elementID.
		/// </summary>
		protected sealed override int GetDomainElementType(int elementID) {
			return 61;
		}

		/// <summary>
		/// Names the field the TCV uses for its fully open discharge coefficient.
		/// </summary>
		protected sealed override string FullyOpenDischargeCoefficientFieldName {
			get {
				return "Physical_DischargeCoefficientFullyOpen";
			}
		}
	}

	#endregion
}
