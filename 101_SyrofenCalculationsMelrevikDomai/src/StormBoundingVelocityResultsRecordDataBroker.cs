/*
 * Returns bounding velocity results for a scenario by reading them from that scenario's gravity
 * output reader. Only the VelocityIn and VelocityOut fields are served, for gravity nodes or
 * conduits. A closed reader, an unknown field name or an element that is neither a node nor a
 * conduit yields NaN.
 */
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;


namespace Syrofen.Calculations.Melrevik.Domain
{
	public class StormBoundingVelocityResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		public StormBoundingVelocityResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection) : base(resultDataConnection, "BoundingVelocityResults")
        {		}

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
			IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                switch (fieldTypeName)
                {
                    case "BoundingVelocityResults_VelocityIn":
                    case "BoundingVelocityResults_VelocityOut":
                        if (outputReader.IsGravityNodeValid(elementID))
                        {
                            // A gravity node that the connection reports as having no gravity pipe
                            // yields NaN rather than a value read from the output.
                            if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                                return double.NaN;

                            // Velocities are read at time step 0 whatever timeStep is passed, and
                            // the requested field name is used unchanged as the output key.
                            return outputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
                        }

                        if (outputReader.IsConduitValid(elementID))
                            return outputReader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);

                        // An element valid as neither a gravity node nor a conduit leaves the
                        // switch and reaches the NaN return below.
                        break;
                    default:
                        return double.NaN;
                }
            }

            return double.NaN;
        }
	}
}
