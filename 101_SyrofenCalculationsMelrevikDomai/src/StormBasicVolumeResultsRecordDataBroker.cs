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
	public class StormBasicVolumeResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region Constructors

		public StormBasicVolumeResultsRecordDataBroker(
			MelrevikResultDataConnection resultDataConnection)
			:
			base(resultDataConnection, "BasicVolumeResults")
		{
		}

		#endregion // Constructors

		#region Methods

		/// <summary>
		/// Only valid gravity nodes return a volume; every other case, including unknown field
		/// names, ends at the final NaN.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase gravityOutputReader = outputReader.GetOutputReaderFor(scenarioID);
			if (gravityOutputReader.IsOpen())
			{
				switch (fieldTypeName)
				{
					case "BasicVolumeResults_Volume":
						if (gravityOutputReader.IsGravityNodeValid(elementID))
						{
							return gravityOutputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
						}
						break;
				}
			}
			return double.NaN;
		}
		#endregion // Methods
	}
}
