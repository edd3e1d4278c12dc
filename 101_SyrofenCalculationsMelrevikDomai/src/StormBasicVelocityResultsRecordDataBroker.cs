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
	public class StormBasicVelocityResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region Constructors

		public StormBasicVelocityResultsRecordDataBroker(
			MelrevikResultDataConnection resultDataConnection)
			:
			base(resultDataConnection, "BasicVelocityResults")
		{
		}


		#endregion // Constructors

		#region Methods

		/// <summary>
		/// Conduits report their own velocity; connected gravity nodes report the inflow-side
		/// bounding velocity.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase gravityOutputReader = outputReader.GetOutputReaderFor(scenarioID);
			if (gravityOutputReader.IsOpen())
			{
				switch (fieldTypeName)
				{
					case "BasicVelocityResults_Velocity":
						if (gravityOutputReader.IsConduitValid(elementID))
						{
							//Obtain flow to determine if we are in min velocity zone
							IResultRecordDataBroker resultRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
							// Flow is fetched first so near-zero flow can force zero velocity.
							double flow = (double)resultRecordDataBroker.GetValue(elementID, scenarioID, "BasicFlowResults_Flow", timeStep);
							if (!double.IsNaN(flow))
							{
								// Flows below 9e-6 report 0.0 instead of the stored velocity; a
								// NaN flow skips the test and the stored value is used.
								if (flow < 9e-6)
									return 0.0;
							}

							return gravityOutputReader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);
						}
						else if (gravityOutputReader.IsGravityNodeValid(elementID))
						{
							//gvf velocity with no pipe connection should not show any gravity result.
							if (((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID) == false)
								return double.NaN;

							// The bounding broker's result is returned as is, so it may be NaN.
							IResultRecordDataBroker resultRecordDataBroker = this.StormSewerResultDataConnection.ResultRecordDataBroker("BoundingVelocityResults");
							return resultRecordDataBroker.GetValue(elementID, scenarioID, "BoundingVelocityResults_VelocityIn", timeStep);
						}
						return double.NaN; //Possible that node is not found in the output file. If the file contains errors, the count would be higher in header.

					default:
						return double.NaN;
				}
			}
			return double.NaN;
		}
		#endregion // Methods
	}
}
