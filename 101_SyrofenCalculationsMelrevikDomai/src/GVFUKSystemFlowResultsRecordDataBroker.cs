#region Imports

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.GVFResultReader;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

#endregion // Imports

namespace Syrofen.Calculations.Melrevik.Domain
{
	/// <remarks>
	/// A broker is used to allow the pattern of transferring data background object as an interface instead of forcing the equivalent of OldSchool Domain to become a true Domain.
	/// Separating data from the domain FrameWork increases flexiblity for distribution and encapsulation, and the ability to easily track forward then the times comes.
	/// </remarks>
	/// <seealso cref="IDomainDataRecordBroker"/>
	public class GVFUKSystemFlowResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region Constructors

		/// <summary>
		/// Registers under the "GVFUKSystemFlowResults" record type, which differs from the class
		/// name prefix used by the catchment broker.
		/// </summary>
		public GVFUKSystemFlowResultsRecordDataBroker(
			MelrevikResultDataConnection resultDataConnection)
			:
			base(resultDataConnection, "GVFUKSystemFlowResults")
		{
		}

		#endregion // Constructors

		#region Properties
		#endregion // Properties

		#region Methods

		/// <summary>
		/// Maps nodes, conduits and boundaries to a node-level or boundary-level system flow
		/// result; any other element yields NaN.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase gravityOutputReader = outputReader.GetOutputReaderFor(scenarioID);
			if (gravityOutputReader.IsOpen() == false)
				return double.NaN;

			int nodeID;
			bool gravityOutput = false;
			bool boundaryOutput = false;
			// Order matters: an ID is tested as a gravity node first, then a conduit, then a
			// boundary, and the first match decides the result type.
			if (gravityOutputReader.IsGravityNodeValid(elementID))
			{
				nodeID = elementID;
				gravityOutput = true;
			}
			else if (gravityOutputReader.IsConduitValid(elementID))
			{
				// A conduit has no system flow of its own, so it reports the value of its upstream
				// node.
				nodeID = ((GVFHeader)(gravityOutputReader.Header)).GetConduitUpstreamNodeId(elementID);
				gravityOutput = true;
			}
			else if (gravityOutputReader.IsBoundaryValid(elementID))
			{
				nodeID = elementID;
				boundaryOutput = true;
			}
			else
			{
				return double.NaN;
			}

			// The flags are mutually exclusive, so the final else is only reached if neither
			// branch set one.
			if (gravityOutput == true)
			{
				return gravityOutputReader.GetDoubleResult(timeStep,
					ElementResultType.GravityNode,
					nodeID,
					fieldTypeName);
			}
			else if (boundaryOutput == true)
			{
				return gravityOutputReader.GetDoubleResult(timeStep,
					ElementResultType.Boundary,
					nodeID,
					fieldTypeName);
			}
			else
			{
				return double.NaN;
			}
		}
		#endregion // Methods

	}
}
