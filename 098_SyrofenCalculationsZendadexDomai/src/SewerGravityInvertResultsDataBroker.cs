/*
 * Extends the gravity node invert results so that the five InvertInElevation fields are answered
 * from calculated invert stations in the gravity output header. Any other field, or a closed
 * reader, goes to the base GravityNodeInvertResults.
 */
namespace Syrofen.Calculations.Zendadex.Domain
{
    using Syrofen.Calculations.StormSewer.Domain;
    using Syrofen.Calculations.StormSewer.OutputReader;
    using Syrofen.Calculations.Zendadex.OutputReader;

    public class SewerGravityInvertResultsDataBroker : GravityNodeInvertResults
    {
        public SewerGravityInvertResultsDataBroker(GravityResultDataConnectionBase resultDataConnection) : base(resultDataConnection)
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper reader = (IGravityOutputReaderWrapper) base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase base2 = reader.GetOutputReaderFor(scenarioID);
            if (base2.IsOpen())
            {
                // The kind defaults to Conduit, then the gravity-node check and then the boundary
                // check override it, so an ID valid as both ends up as Boundary.
                ElementResultType element = ElementResultType.Conduit;
                if (base2.IsGravityNodeValid(elementID))
                {
                    element = ElementResultType.GravityNode;
                }
                if (base2.IsBoundaryValid(elementID))
                {
                    element = ElementResultType.Boundary;
                }
                if ((((fieldTypeName == "GVFGravityNodeInvertResults_InvertInElevation1") || (fieldTypeName == "GVFGravityNodeInvertResults_InvertInElevation2")) || ((fieldTypeName == "GVFGravityNodeInvertResults_InvertInElevation3") || (fieldTypeName == "GVFGravityNodeInvertResults_InvertInElevation4"))) || (fieldTypeName == "GVFGravityNodeInvertResults_InvertInElevation5"))
                {
                    // The header is cast to GravityOutputHeaderReader, and the time step plays no
                    // part in this value.
                    return ((GravityOutputHeaderReader) base2.Header).GetCalculatedInvertStation(element, elementID, fieldTypeName);
                }
            }
            return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
        }
    }
}
