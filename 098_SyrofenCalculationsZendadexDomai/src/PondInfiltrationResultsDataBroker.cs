/*
 * Reads pond infiltration outflow results by passing them to a pond-routing infiltration broker,
 * built on the "PondPackNumericalEngine" engine's result connection, under the field name
 * "InfiltrationResults_InfiltrationFlow". Any other field name yields NaN. For series over time,
 * the scenario's gravity output reader picks the path. An EPS reader gets the same hand-off. Any
 * other reader gets a one-element array from GetValue at time step 0.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.HandH.Domain;


namespace Syrofen.Calculations.Zendadex.Domain
{
    public class PondInfiltrationResultsDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public PondInfiltrationResultsDataBroker(IResultDataConnection resultDataConnection, string resultRecordTypeName)
            : base(resultDataConnection, resultRecordTypeName)
        {
            return;
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            if (fieldTypeName == "PondInfiltrationResults_InfiltrationOutflow")
            {
                // A new hand-off broker is built on every call, and nothing is cached between
                // calls.
                INumericalEngine pondPackEngine = this.ResultDataConnection.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
                PondRouteInfiltrationResultsRecordDataBroker broker = new PondRouteInfiltrationResultsRecordDataBroker(pondPackEngine.ResultDataConnection);
                return broker.GetValue(elementID, scenarioID, "InfiltrationResults_InfiltrationFlow", timeStep);
            }
            else
            {
                // Unknown field names return a boxed NaN instead of throwing.
                return Double.NaN;
            }

        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, String fieldTypeName)
        {
            // The scenario's reader must implement IGravityOutputReaderWrapper, or this cast
            // throws.
            IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase gravityOutputReaderBase = outputReader.GetOutputReaderFor(scenarioID);
            if (!(gravityOutputReaderBase is SewerGravityEPSOutputReader))
            {
                // A non-EPS run has a single result, so the series is the single value at time
                // step 0.
                return new double[] { (double)this.GetValue(elementID, scenarioID, fieldTypeName, 0) };
            }
            if (fieldTypeName == "PondInfiltrationResults_InfiltrationOutflow")
            {
                INumericalEngine pondPackEngine = this.ResultDataConnection.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
                PondRouteInfiltrationResultsRecordDataBroker broker = new PondRouteInfiltrationResultsRecordDataBroker(pondPackEngine.ResultDataConnection);
                return broker.GetValuesOverTime(elementID, scenarioID, "InfiltrationResults_InfiltrationFlow");
            }
            // EPS runs with any other field fall back to the base NaNDoubleArray for the scenario.
            return NaNDoubleArray(scenarioID);
        }
    }
}
