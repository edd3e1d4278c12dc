namespace Syrofen.Calculations.Pressure.Domain {
	using System;
	using System.Windows.Forms;
	using Syrofen.Calculations.Pressure;
	using Syrofen.Domain;
	using Syrofen.Support.Support;

	#region WaterSpotElevationResultsRecordDataBroker

	/// <summary>
	/// Spot elevation results are read from the interpolated RENDATIA map for the scenario and time
	/// step; missing elements or unknown fields yield NaN.
	/// </summary>
	public sealed class WaterSpotElevationResultsRecordDataBroker
			: WaterResultRecordDataBrokerBase {

		public WaterSpotElevationResultsRecordDataBroker(IResultDataConnection resultDataConnection)
				: base(resultDataConnection, "IdahoSpotResults") {
		}

        public sealed override Object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep) {
            // The RENDATIA map is fetched before the field name is checked, so it is fetched even for
            // fields that end up returning NaN.
            IHmIDToDoubleDictionary tinDict = ((WaterResultDataConnection)WaterDataConnection).GetRENDATIA_Tin(scenarioID, timeStep);
            
            if (fieldTypeName.Equals("IdahoSpotResults_EnhancedHydraulicGrade")) {
                if (tinDict.Contains(elementID)) {
                    return tinDict[elementID];
                }
            } else if (fieldTypeName.Equals("IdahoSpotResults_EnhancedPressure")) {
                if (tinDict.Contains(elementID)) {
                    double specificGravityValue = GetSpecificGravityValue(scenarioID);
                    return ConvertRENDATIAToPressure(elementID, tinDict[elementID], specificGravityValue);
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Pressure is RENDATIA minus spot elevation, scaled by specific gravity; e.g. RENDATIA 150,
        /// elevation 100 and SG 1.0 give 50 × 0.43352750395833334 ≈ 21.68.
        /// </summary>
        private double ConvertRENDATIAToPressure(int elementID, double rendatia, double specificGravityValue) {
            IModelingElementManager spotElementsMgr = WaterDataConnection
                .DomainDataSet.DomainElementManager((int)DomainElementType.IdahoSpotElevationElementManager);
            double spotElev = (double)spotElementsMgr.ModelingElementField("IdahoSpotElevation_SpotElevation")
                .GetValue(elementID);
            double pressure = rendatia - spotElev;
            return pressure * (specificGravityValue * 0.43352750395833334);
        }

        /// <summary>
        /// Specific gravity comes from the scenario's "EpaNetEngine" calculation options, so
        /// results follow the options active for that scenario.
        /// </summary>
        private double GetSpecificGravityValue(int scenarioID) {
            IDomainDataSet dataSet = WaterDataConnection.DomainDataSet;
            IField liquidSpecificGravityField = dataSet.ScenarioManager
                .CalculationOptionsManager("EpaNetEngine").CalculationOptionsField("EpaNetEngine_LiquidSpecificGravity");
            IScenario scen = dataSet.ScenarioManager.Element(scenarioID) as IScenario;
            double specGravityValue = (double)liquidSpecificGravityField.GetValue(scen.CalculationOptionsID("EpaNetEngine"));
            return specGravityValue;
        }

        public sealed override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName) {
            int count = ResultDataConnection.TimeStepsInSeconds(scenarioID).Length;
            double[] values = new double[count];
            for (int i = 0; i < count; i++)
                values[i] = (double)GetValue(elementID, scenarioID, fieldTypeName, i);
            return values;
        }
	}

	#endregion
}
