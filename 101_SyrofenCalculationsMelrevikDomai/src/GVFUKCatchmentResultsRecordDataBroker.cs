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
	public class GVFUKCatchmentResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region Constructors

		public GVFUKCatchmentResultsRecordDataBroker(
			MelrevikResultDataConnection resultDataConnection)
			:
			base(resultDataConnection, "UKCatchmentResults")
		{
		}

		#endregion // Constructors

		#region Properties
		#endregion // Properties

		#region Methods

		/// <summary>
		/// Returns the catchment result at the requested time step, or NaN when the reader is not
		/// open or the catchment is absent from the output file.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase gravityOutputReader = outputReader.GetOutputReaderFor(scenarioID);
			// Both checks are needed: an unopened reader has no data, and an ID missing from the
			// file must not be passed to GetDoubleResult.
			if (gravityOutputReader.IsOpen() && gravityOutputReader.IsCatchmentValid(elementID))
			{
				return gravityOutputReader.GetDoubleResult(timeStep, ElementResultType.Catchment, elementID, fieldTypeName);
			}
			else
			{
				return double.NaN;
			}
		}
		#endregion // Methods
	}
}
