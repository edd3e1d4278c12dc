/*
 * Supplies storm sewer result values where each lookup returns a number computed only from the
 * scenario ID, never from stored results.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Zendadex.Domain
{
    public class ZendadexTestResultDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public ZendadexTestResultDataBroker(IResultDataConnection dataConnection, string resultRecord)
            : base(dataConnection, resultRecord)
        {

        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The element, field name and time step are ignored, so scenario 3 gives a boxed
            // double of 30.0 for every request.
            return scenarioID * 10d;
        }
    }
}
