#region Imports

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.GVFResultReader;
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
	public class StormBasicDepthResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region Constructors

		public StormBasicDepthResultsRecordDataBroker(
			MelrevikResultDataConnection resultDataConnection)
			:
			base(resultDataConnection, "BasicDepthResults")
		{
		}

		#endregion // Constructors


		#region Methods

		/// <summary>
		/// Only "BasicDepthResults_Depth" is served; any other field name gives NaN.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase gravityOutputReader = outputReader.GetOutputReaderFor(scenarioID);
			if (gravityOutputReader.IsOpen())
			{
				switch (fieldTypeName)
				{
					case "BasicDepthResults_Depth":
						// Manholes report the inflow-side bounding depth from the node results
						// rather than a basic depth field.
						if (this.StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.ManholeElementManager)
						{
							if (gravityOutputReader.IsGravityNodeValid(elementID) == false)
								return double.NaN;
							return gravityOutputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, "BoundingDepthResults_DepthIn");
						}
						else if (this.StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.CatchBasinElementManager || this.StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.CatchBasinElementManager)
						{
							// Catch basins need both a valid node in the file and a gravity pipe
							// connection before a depth is shown.
							if (gravityOutputReader.IsGravityNodeValid(elementID) == false)
								return double.NaN;
							//catchbasin with no pipe connection should not show any gravity result.
							if (((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID) == false)
								return double.NaN;
							// The field name is swapped for the bounding depth; passing
							// fieldTypeName here would ask the node for a field it is not read
							// under.
							return gravityOutputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, "BoundingDepthResults_DepthIn"); //catchbasin basic and gvf is a Node output, not catchment output.
						}
						else if (gravityOutputReader.IsBoundaryValid(elementID))
						{
							return gravityOutputReader.GetDoubleResult(0, ElementResultType.Boundary, elementID, fieldTypeName);
						}
						return double.NaN; //Possible that boundary is not found in the result file. If the file contains errors, the count would be higher in header.

					default:
						return double.NaN;

				}
			}

			return double.NaN;
		}
		#endregion // Methods
	}
}
