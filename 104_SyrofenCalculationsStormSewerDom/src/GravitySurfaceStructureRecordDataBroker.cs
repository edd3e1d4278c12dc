/*
 * Reports whether a gravity node is overflowing at a time step or has ever overflowed, turning the
 * stored integer flag into a boolean where 1 means true. The output reader comes through the
 * connection's wrapper for the scenario. A node without a gravity pipe connection gives false for
 * any field. An unopened reader or an invalid node gives double.NaN.
 */
using System;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.StormSewer.Domain
{
    public class GravitySurfaceStructureRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        ///////////////////////////////////////////////////////////////////////////////////////////
        #region constructors

        public GravitySurfaceStructureRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, "BasicOverflowingResults")
        {
        }

        #endregion


        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)(StormSewerResultDataConnection.GetOutputReaderFor(scenarioID));
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);


            if (outputReader.IsOpen() && outputReader.IsGravityNodeValid(elementID))
            {

                // This returns before the switch, so unknown field names also give false for nodes
                // without a pipe connection.
                if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                {
                    return false;
                }

                switch (fieldTypeName)
                {
                    case ("BasicOverflowingResults_IsOverflowing"):
                        {
                            return outputReader.GetInt32Result(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName) == 1 ? true : false;
                        }
                    case ("BasicOverflowingResults_EverOverflowing"):
                        {
                            // The "ever overflowing" flag is read at time index 0, whatever
                            // timeStep was passed.
                            return outputReader.GetInt32Result(0, ElementResultType.GravityNode, elementID, fieldTypeName) == 1 ? true : false;
                        }
                    default:
                        {
                            // Unknown field names raise IndexOutOfRangeException with the name as
                            // the message.
                            throw new IndexOutOfRangeException(fieldTypeName);
                        }
                }
            }

            // The object return type lets NaN stand beside the boolean results.
            return double.NaN;
        }
    }
}
