/*
 * Serves ICPM mass balance results of one pond element, read from the pond section of the
 * scenario's opened results file. GetValue checks that a reader is open and that its header lists
 * the element, then maps each of seven field names to a pond-section getter keyed by elementID.
 * Any failed check or unmatched name yields a boxed double.NaN, and timeStep is not used.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Nodes
{
	public class ICPMMassBalanceResultsRecordDataBroker : HHResultRecordDataBrokerBase
	{

		public ICPMMassBalanceResultsRecordDataBroker(IResultDataConnection resultDataConnection)

			: base(resultDataConnection, "ICPMMassBalanceResults")
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			object value = double.NaN;
			IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor(scenarioID);
			// An element missing from the results header short-circuits to NaN before any section
			// is fetched.
			if (fileReader != null && fileReader.HeaderSection.ContainsElement(elementID))
			{
				var fileSection = fileReader.GetSectionOfType(OutputSectionType.Ponds) as IPondFileSectionReader;

				switch (fieldTypeName)
				{
					case "ICPMMassBalanceResults_Difference":
						value = fileSection.GetICPM_Difference(elementID);
						break;
					case "ICPMMassBalanceResults_EndingPondElevation":
						value = fileSection.GetICPM_EndingPondElevation(elementID);
						break;
					case "ICPMMassBalanceResults_EndingPondVolume":
						value = fileSection.GetICPM_EndingPondVolume(elementID);
						break;
					case "ICPMMassBalanceResults_InitialVolume":
						value = fileSection.GetICPM_InitialVolume(elementID);
						break;
					// The field name and the getter name differ here, so searching for one name
					// will not find the other.
					case "ICPMMassBalanceResults_PercentOfInflowVolume":
						value = fileSection.GetICPM_PercentOfVolume(elementID);
						break;
					case "ICPMMassBalanceResults_TotalVolumeIn":
						value = fileSection.GetICPM_TotalVolumeIn(elementID);
						break;
					case "ICPMMassBalanceResults_TotalVolumeOut":
						value = fileSection.GetICPM_TotalVolumeOut(elementID);
						break;
					default:
						break;
				}
			}

			return value;
		}
	}
}
