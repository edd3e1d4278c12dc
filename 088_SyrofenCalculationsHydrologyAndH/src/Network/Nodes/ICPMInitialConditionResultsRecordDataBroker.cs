/*
 * Serves the ICPM initial condition results of one pond element from the pond section of the
 * scenario's opened results file. GetValue maps each of four field names to a pond-section getter
 * keyed by elementID. It returns a boxed double.NaN when no reader is open, the element is missing
 * from the results header, or the field name is not matched.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Nodes
{
	public class ICPMInitialConditionResultsRecordDataBroker : HHResultRecordDataBrokerBase
	{

		public ICPMInitialConditionResultsRecordDataBroker(IResultDataConnection resultDataConnection)

			: base(resultDataConnection, "ICPMInitialConditionResults")
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			object value = double.NaN;
			IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor(scenarioID);
			// Both conditions must hold; the && short-circuits, so the header is only consulted
			// once a reader exists.
			if (fileReader != null && fileReader.HeaderSection.ContainsElement(elementID))
			{
				var fileSection = fileReader.GetSectionOfType(OutputSectionType.Ponds) as IPondFileSectionReader;

				switch (fieldTypeName)
				{
					case "ICPMInitialConditionResults_StartingInfiltration":
						value = fileSection.GetICPM_StartingInfiltration(elementID);
						break;
					case "ICPMInitialConditionResults_StartingOutflow":
						value = fileSection.GetICPM_StartingOutflow(elementID);
						break;
					case "ICPMInitialConditionResults_StartingVolume":
						value = fileSection.GetICPM_StartingVolume(elementID);
						break;
					case "ICPMInitialConditionResults_StartingWSElev":
						value = fileSection.GetICPM_StartingWaterSurfaceElevation(elementID);
						break;
					default:
						break;
				}
			}

			return value;
		}
	}
}
