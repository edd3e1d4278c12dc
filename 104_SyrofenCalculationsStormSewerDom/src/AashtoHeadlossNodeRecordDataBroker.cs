/*
 * Reads per-node AASHTO headloss results for one scenario from the gravity output reader, under
 * the "GVFAashtoHeadlossResults" record. GetValue gets the reader through the connection's wrapper
 * and returns NaN when the reader is closed or the node is not valid. Otherwise it does an
 * integer, boolean or double read chosen by field name. GetValuesOverTime wraps one GetValue
 * result in an array.
 */
using System;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.StormSewer.Domain
{
    public class AashtoHeadlossNodeRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        #region Constructors
        public AashtoHeadlossNodeRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, "GVFAashtoHeadlossResults")
        {
        }
        #endregion

        #region Methods
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen() == false || outputReader.IsGravityNodeValid(elementID) == false)
            {
                return Double.NaN;
            }

            switch (fieldTypeName)
            {
                case "GVFAashtoHeadlossResults_BendLossControllingPipe":
                case "GVFAashtoHeadlossResults_ExpansionLossControllingPipe":
                    return outputReader.GetInt32Result(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName);
                case "GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant":
                    int isSignificantIntValue = outputReader.GetInt32Result(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName);
                    // The stored integer becomes a bool: 0 yields true and any other value yields
                    // false.
                    return (isSignificantIntValue == 0) ? true : false;
                default:
                    // Every other field name, including unrecognised ones, is read as a double.
                    return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName);
            }
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // This uses the base class's three-argument GetValue overload, so the array always
            // holds exactly one element rather than one value per time step.
            object value = GetValue(elementID, scenarioID, fieldTypeName);
            return new object[] { value };
        }
        #endregion Methods
    }
}
