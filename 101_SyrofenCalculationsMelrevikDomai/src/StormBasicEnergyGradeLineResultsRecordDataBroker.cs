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
	public class StormBasicEnergyGradeLineResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region Constructors

		public StormBasicEnergyGradeLineResultsRecordDataBroker(
			MelrevikResultDataConnection resultDataConnection)
			:
			base(resultDataConnection, "BasicEnergyGradeLineResults")
		{
		}

		#endregion // Constructors

		#region Methods

		/// <summary>
		/// Only boundaries carry a basic energy grade line; every other element or field name
		/// yields NaN.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase gravityOutputReader = outputReader.GetOutputReaderFor(scenarioID);
			if (gravityOutputReader.IsOpen())
			{
				switch (fieldTypeName)
				{
					case "BasicEnergyGradeLineResults_EnergyGradeLine":
						if (gravityOutputReader.IsBoundaryValid(elementID))
						{
							// Steady results are read from time step 0 whatever timeStep is
							// passed.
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
