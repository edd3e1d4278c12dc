#region Imports

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.GVFResultReader;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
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
	public class GVFUpstreamFlowRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region Constructors

		/// <summary>
		/// Reads "GVFUpstreamFlowResults", which are read from the node at the upstream end of a
		/// conduit.
		/// </summary>
		public GVFUpstreamFlowRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
			:
			base(resultDataConnection, "GVFUpstreamFlowResults")
		{
		}
		#endregion // Constructors

		#region Methods

		/// <summary>
		/// This function will retrieve the result for that element
		/// </summary>
		/// <param name="elementID">
		/// The element ID for the element you want to retrieve the result for.  The element should be a conduit. 
		/// </param>
		/// <param name="scenarioID">
		/// Scenario ID should be in GVF Steady calculations, since it doesn't support unsteady calculation
		/// </param>
		/// <param name="fieldTypeName">
		/// fieldTypeName should be GVFUpstreamFlowResults_UpstreamMHFlow
		/// </param>
		/// <returns>
		/// Returns a double
		/// </returns>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase gravityOutputReader = outputReader.GetOutputReaderFor(scenarioID);
			if (gravityOutputReader.IsOpen())
			{
				// The upstream node ID is looked up before any validity check on the conduit
				// itself; only the resulting node is checked.
				int nodeID = ((GVFHeader)(gravityOutputReader.Header)).GetConduitUpstreamNodeId(elementID);
				if (gravityOutputReader.IsGravityNodeValid(nodeID))
				{
					// Time step 0 is always used here, regardless of the timeStep argument, since
					// the calculation is steady.
					return gravityOutputReader.GetDoubleResult(0, ElementResultType.GravityNode, nodeID, fieldTypeName);
				}
				else
				{
					return double.NaN;
				}
			}
			else
			{
				return double.NaN;
			}

		}
		#endregion // Methods

	}
}
