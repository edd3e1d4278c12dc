/*
 * Serves level pool mass balance results for one pond element from the pond section of the
 * scenario's opened results file. GetValue returns a boxed double.NaN unless a reader is open and
 * its header lists the element. It then maps six field names (inflow, infiltration, outflow,
 * retained, unrouted and percent of inflow volume) to pond-section getters keyed by elementID, and
 * unmatched names stay NaN.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Nodes
{
	public class LevelPoolMassBalanceResultsRecordDataBroker : HHResultRecordDataBrokerBase
	{
		public LevelPoolMassBalanceResultsRecordDataBroker(IResultDataConnection resultDataConnection)

			: base(resultDataConnection, "LevelPoolMassBalanceResults")
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			object value = double.NaN;
			IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor(scenarioID);
			// The header check short-circuits after the null check, so a missing element skips
			// both section lookups below.
			if (fileReader != null && fileReader.HeaderSection.ContainsElement(elementID))
			{
				var fileSection = fileReader.GetSectionOfType(OutputSectionType.Ponds) as IPondFileSectionReader;
				var timeVarFileSection = fileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;

				switch (fieldTypeName)
				{
					case "LevelPoolMassBalanceResults_HYGVolumeIn":
						value = fileSection.GetHYGVolumeIn(elementID);
						break;
					case "LevelPoolMassBalanceResults_Infiltration":
						value = fileSection.GetInfiltrationVolume(elementID);
						break;
					case "LevelPoolMassBalanceResults_HydrographVolumeOut":
						value = fileSection.GetHydrographVolumeOut(elementID);
						break;
					case "LevelPoolMassBalanceResults_RetainedVolume":
						value = fileSection.GetRetainedVolume(elementID);
						break;
					case "LevelPoolMassBalanceResults_UnroutedVolume":
						value = fileSection.GetUnroutedVolume(elementID);
						break;
					case "LevelPoolMassBalanceResults_PercentOfInflowVolume":
						value = fileSection.GetPercentOfInflowVolume(elementID);
						break;
					default:
						break;
				}
			}

			return value;
		}
	}
}
