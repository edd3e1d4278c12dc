/*
 * Answers a gravity structure's calculated station straight from the output header when the reader
 * is open and the node is present in the results; every other field, and every case where those
 * checks fail, goes to the base broker.
 */
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;

namespace Syrofen.Calculations.Zendadex.Domain
{
    public class SewerGravityStructureRecordDataBroker : GravityStructureRecordDataBroker
    {
        //**********************************************************************
        // Constructors
        //**********************************************************************

        public SewerGravityStructureRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection)
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsGravityNodeValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "GravityStructureResults_CalculatedStation":
                        // The station comes from the header, not from a time-step record, so the
                        // timeStep argument plays no part in this case.
                        return ((GravityOutputHeaderReader)outputReader.Header).GetGravityNodeCalculatedStation(elementID);           
                }
            }

            return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
        }
    }

}
