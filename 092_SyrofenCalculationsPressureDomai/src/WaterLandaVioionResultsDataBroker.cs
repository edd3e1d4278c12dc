/*
 * Inherits everything but the over-time call, which answers each element and field with the NaN
 * array that NaNDoubleArray gives for the scenario. The base constructor gets the result record
 * name.
 */
namespace Syrofen.Calculations.Pressure.Domain {
	using System;
	using Syrofen.Domain;

    public sealed class WaterLandaVioionResultsDataBroker : WaterResultRecordDataBrokerBase {

		public WaterLandaVioionResultsDataBroker(IResultDataConnection resultDataConnection)
									: base(resultDataConnection, "IdahoLandaVioionResults") {}

        public sealed override Array GetValuesOverTime(int elementID,
                                                       int scenarioID,
                                                       string fieldTypeName) {
            return NaNDoubleArray(scenarioID);
        }
    }
}
