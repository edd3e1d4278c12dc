/*
 * Answers the "is surcharged" and "ever surcharged" questions for gravity nodes and conduits,
 * reading an integer flag from the scenario's gravity output and turning 1 into true. The output
 * reader is reached through a wrapper returned by the result data connection. The element is
 * tested as a gravity node first and as a conduit second, and that choice sets the result type
 * used for the read. The "ever" flag is read at the last time index, not at the requested step. An
 * unopened reader, or an element that is neither a node nor a conduit, yields double.NaN.
 */
using System;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.StormSewer.Domain
{
    public class GravityBasicSurchargedResultsDataBroker : StormSewerResultRecordDataBrokerBase
    {
        ///////////////////////////////////////////////////////////////////////////////////////////
        #region constructors

        public GravityBasicSurchargedResultsDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, "BasicSurchargedResults")
        {

        }

        #endregion


        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {

            // The connection must return an IGravityOutputReaderWrapper, or this cast throws
            // InvalidCastException.
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)(StormSewerResultDataConnection.GetOutputReaderFor(scenarioID));
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsGravityNodeValid(elementID))
            {
                // A node with no gravity pipe connection returns false before the field name is
                // checked, so even an unknown name gives false here.
                if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                {
                    return false;
                }

                switch (fieldTypeName)
                {
                    case ("BasicSurchargedResults_IsSurcharged"):
                        {
                            // Only a stored value of exactly 1 counts as true; any other integer
                            // gives false.
                            return outputReader.GetInt32Result(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName) == 1 ? true : false;
                        }
                    case ("BasicSurchargedResults_IsEverSurcharged"):
                        {
                            // The last index is the count of time steps minus one; for example, 25
                            // steps give index 24, and no time steps would give -1.
                            int lastTimeIndex = ResultDataConnection.TimeStepsInSeconds(scenarioID).Length - 1;
                            return outputReader.GetInt32Result(lastTimeIndex, ElementResultType.GravityNode, elementID, fieldTypeName) == 1 ? true : false;
                        }
                    default:
                        {
                            // Unknown field names raise IndexOutOfRangeException with the name as
                            // the message.
                            throw new IndexOutOfRangeException(fieldTypeName);
                        }
                }
            }
           else if (outputReader.IsOpen() && outputReader.IsConduitValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case ("BasicSurchargedResults_IsSurcharged"):
                        {
                            return outputReader.GetInt32Result(timeStep, ElementResultType.Conduit, elementID, fieldTypeName) == 1 ? true : false;
                        }
                    case ("BasicSurchargedResults_IsEverSurcharged"):
                        {
                            int lastTimeIndex = ResultDataConnection.TimeStepsInSeconds(scenarioID).Length - 1;
                            return outputReader.GetInt32Result(lastTimeIndex, ElementResultType.Conduit, elementID, fieldTypeName) == 1 ? true : false;
                        }
                    default:
                        {
                            throw new IndexOutOfRangeException(fieldTypeName);
                        }
                }
            }

            // The return type is object, so a double NaN can be returned alongside the boolean
            // flags.
            return double.NaN;
        }
    }
}
