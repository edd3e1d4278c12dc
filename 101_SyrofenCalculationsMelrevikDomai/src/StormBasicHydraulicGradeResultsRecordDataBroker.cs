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
	public class StormBasicHydraulicGradeResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region Constructors

		public StormBasicHydraulicGradeResultsRecordDataBroker(
			MelrevikResultDataConnection resultDataConnection)
			:
			base(resultDataConnection, "BasicHydraulicGradeResults")
		{
		}

		#endregion // Constructors

		#region Methods

		/// <summary>
		/// Boundaries answer from the switch; other elements fall through the break to the
		/// element-type checks.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase gravityOutputReader = outputReader.GetOutputReaderFor(scenarioID);
			if (gravityOutputReader.IsOpen())
			{
				switch (fieldTypeName)
				{
					case "BasicHydraulicGradeResults_HydraulicGrade":
						if (gravityOutputReader.IsBoundaryValid(elementID))
						{
							//Return Basic RENDATIA from boundary condition
							return gravityOutputReader.GetDoubleResult(0, ElementResultType.Boundary, elementID, fieldTypeName);
						}
						break;

					default:
						return double.NaN;
				}

				// Manholes use the inflow-side bounding grade line even without a pipe connection
				// check.
				if (this.StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.ManholeElementManager)
				{

					if (gravityOutputReader.IsGravityNodeValid(elementID))
						return gravityOutputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
					return double.NaN;
				}

				else if (this.StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.CatchBasinElementManager &&
					gravityOutputReader.IsGravityNodeValid(elementID))
				{
					//catchbasin with no pipe connection should not show any gravity result.
					if (((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID) == false)
						return double.NaN;
					return gravityOutputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn"); //catchbasin basic and gvf is a Node output, not catchment output.

				}
				else if (this.StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.CatchmentElementManager)
				{
					return double.NaN; //catchment basic and gvf is a Node output, not catchment output.
				}


				// For junction nodes (manholes and catch basins) return the node up RENDATIA
				else if (gravityOutputReader.IsOpen() && gravityOutputReader.IsGravityNodeValid(elementID))
				{
					//gvf junctions with no pipe connection should not show any gravity result.
					if (((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID) == false)
						return double.NaN;

					IResultRecordDataBroker hydraulicGradeLineResultsRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
					return (double)hydraulicGradeLineResultsRecordDataBroker.GetValue(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut", 0);
				}


				return double.NaN;
			}
			return double.NaN;
		}
		#endregion // Methods
	}
}
