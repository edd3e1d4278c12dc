/*
 * Serves ICPM maximum storage results for one pond element: maximum elevation, maximum volume and
 * time to maximum storage, each read from the pond section keyed by elementID. GetValue returns a
 * boxed double.NaN when no results file is open for the scenario, the element is missing from its
 * header, or the field name is not matched.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Nodes
{
	public class ICPMMaximumStorageResultsRecordDataBroker : HHResultRecordDataBrokerBase
	{

		/// <summary>
		/// The parameter named resultRecordConnection is passed to the base as the result data
		/// connection.
		/// </summary>
		public ICPMMaximumStorageResultsRecordDataBroker(IResultDataConnection resultRecordConnection)

			: base(resultRecordConnection, "ICPMMaximumStorageResults")
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			object value = double.NaN;
			IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor(scenarioID);
			if (fileReader != null && fileReader.HeaderSection.ContainsElement(elementID))
			{
				var fileSection = fileReader.GetSectionOfType(OutputSectionType.Ponds) as IPondFileSectionReader;

				switch (fieldTypeName)
				{
					case "ICPMMaximumStorageResults_MaximumElevation":
						value = fileSection.GetMaximumElevation(elementID);
						break;
					case "ICPMMaximumStorageResults_MaximumVolume":
						value = fileSection.GetMaximumVolume(elementID);
						break;
					case "ICPMMaximumStorageResults_TimeToMaximumStorage":
						value = fileSection.GetTimeToMaximumStorage(elementID);
						break;
					default:
						break;
				}
			}

			return value;
		}
	}
}
