#region Imports

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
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
	public class StormBasicHeadlossResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region Constructors

		public StormBasicHeadlossResultsRecordDataBroker(
			MelrevikResultDataConnection resultDataConnection)
			:
			base(resultDataConnection, "BasicHeadlossResults")
		{
		}

		#endregion // Constructors

		#region Properties

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Nodes report their own headloss; conduits derive it from the drop between their in and
		/// out grade lines.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase gravityOutputReader = outputReader.GetOutputReaderFor(scenarioID);
			if (gravityOutputReader.IsOpen())
			{
				switch (fieldTypeName)
				{
					case "BasicHeadlossResults_Headloss":
						// Nodes are tested before conduits, so an ID valid as both is treated as a
						// node.
						if (gravityOutputReader.IsGravityNodeValid(elementID))
						{
							//Don't show headloss if no gravity conection
							if (((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID) == false)
								return double.NaN;
							return gravityOutputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
						}
						else if (gravityOutputReader.IsConduitValid(elementID))
						{

							IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
							IField structureLossMode = ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("StructureLossMode");
							// A StructureLossMode of 0 selects hydraulic grade lines; any other
							// value selects energy grade lines.
							bool rendatia = ((int)structureLossMode.GetValue(scenario.CalculationOptionsID("IxsalioProductEngine"))) == 0;

							double downRENDATIA = 0;
							double upRENDATIA = 0;
							if(rendatia)
							{
								// Use the difference between elements hydraulic grade lines
								downRENDATIA = gravityOutputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");
								upRENDATIA = gravityOutputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
							}
							else
							{								
								//Use the difference between elements energy grade lines
								downRENDATIA = gravityOutputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, "BoundingEnergyGradeLineResults_EnergyGradeLineOut");
								upRENDATIA = gravityOutputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, "BoundingEnergyGradeLineResults_EnergyGradeLineIn");
							}

							// Upstream minus downstream, so a grade falling along the conduit
							// gives a positive loss: 102.5 in and 101.8 out give 0.7.
							return upRENDATIA - downRENDATIA;
						}
						return double.NaN; //Possible that result for element is not found in the output file. If the file contains errors, the count would be higher in header.

					default:
						return double.NaN;
				}
			}
			return double.NaN;
		}
		#endregion // Methods

	}
}
