/*
 * Serves ICPM routing results for one pond element, in forward and reverse directions, from the
 * pond section of the scenario's opened results file. GetValue returns a boxed double.NaN unless a
 * reader is open and its header lists the element; then it dispatches on the exact field type
 * name. Numeric fields call a pond-section getter keyed by elementID. Each Direction field returns
 * a localized direction label from TextManager and reads nothing from the file, though it still
 * only gets past NaN when the element check passes.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Nodes
{
	public class ICPMRoutingResultsRecordDataBroker : HHResultRecordDataBrokerBase
	{

		public ICPMRoutingResultsRecordDataBroker(IResultDataConnection resultDataConnection)

			: base(resultDataConnection, "ICPMRoutingResults")
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			object value = double.NaN;
			IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor(scenarioID);
			// Both checks must pass even for the Direction fields, which never use the file; with
			// no open reader, those fields return NaN rather than a label.
			if (fileReader != null && fileReader.HeaderSection.ContainsElement(elementID))
			{
				var fileSection = fileReader.GetSectionOfType(OutputSectionType.Ponds) as IPondFileSectionReader;

				// Case keys are compared exactly as written with the registered field type names,
				// so each must match character for character or the field falls to NaN.
				switch (fieldTypeName)
				{
					case "ICPMRoutingResults_ForwardInfiltrationPeak":
						value = fileSection.GetForwardInfiltrationPeak(elementID);
						break;
					case "ICPMRoutingResults_ForwardInflowPeak":
						value = fileSection.GetForwardInflowPeak(elementID);
						break;
					case "ICPMRoutingResults_ForwardInfTotalVolumeIn":
						value = fileSection.GetForwardInfTotalVolumeIn(elementID);
						break;
					// Direction labels are fixed localized text looked up by key, not values from
					// the file.
					case "ICPMRoutingResults_ForwardInfTotalVolumeInDirection":
						value = TextManager.Current["ForwardDirection"];
						break;
					case "ICPMRoutingResults_ForwardOutflowPeak":
						value = fileSection.GetForwardOutflowPeak(elementID);
						break;
					case "ICPMRoutingResults_ForwardTotalVolumeIn":
						value = fileSection.GetForwardTotalVolumeIn(elementID);
						break;
					case "ICPMRoutingResults_ForwardTotalVolumeInDirection":
						value = TextManager.Current["ForwardDirection"];
						break;
					case "ICPMRoutingResults_ForwardTotalVolumeOut":
						value = fileSection.GetForwardTotalVolumeOut(elementID);
						break;
					// A Forward field can carry either label; this one returns the
					// ReverseDirection text, and ReverseTotalVolumeInDirection below returns the
					// ForwardDirection text.
					case "ICPMRoutingResults_ForwardTotalVolumeOutDirection":
						value = TextManager.Current["ReverseDirection"];
						break;
					case "ICPMRoutingResults_ReverseInfiltrationPeak":
						value = fileSection.GetReverseInfiltrationPeak(elementID);
						break;
					case "ICPMRoutingResults_ReverseInflowPeak":
						value = fileSection.GetReverseInflowPeak(elementID);
						break;
					case "ICPMRoutingResults_ReverseInfTotalVolumeOut":
						value = fileSection.GetReverseInfTotalVolumeOut(elementID);
						break;
					case "ICPMRoutingResults_ReverseInfTotalVolumeOutDirection":
						value = TextManager.Current["ReverseDirection"];
						break;
					case "ICPMRoutingResults_ReverseOutflowPeak":
						value = fileSection.GetReverseOutflowPeak(elementID);
						break;
					case "ICPMRoutingResults_ReverseTotalVolumeInDirection":
						value = TextManager.Current["ForwardDirection"];
						break;
					case "ICPMRoutingResults_ReverseTotalVolumeOut":
						value = fileSection.GetReverseTotalVolumeOut(elementID);
						break;
					case "ICPMRoutingResults_ReverseTotalVolumeOutDirection":
						value = TextManager.Current["ReverseDirection"];
						break;
					case "ICPMRoutingResults_ReverseTotalVolumIn":
						value = fileSection.GetReverseTotalVolumeIn(elementID);
						break;
					// Each TimeTo case pairs with the peak case of the same direction and kind
					// above, and reads a separate getter keyed by the same elementID.
					case "ICPMRoutingResults_TimeToForwardInfiltrationPeak":
						value = fileSection.GetTimeToForwardInfiltrationPeak(elementID);
						break;
					case "ICPMRoutingResults_TimeToForwardInflowPeak":
						value = fileSection.GetTimeToForwardInflowPeak(elementID);
						break;
					case "ICPMRoutingResults_TimeToForwardOutflowPeak":
						value = fileSection.GetTimeToForwardOutflowPeak(elementID);
						break;
					case "ICPMRoutingResults_TimeToReverseInfiltrationPeak":
						value = fileSection.GetTimeToReverseInfiltrationPeak(elementID);
						break;
					case "ICPMRoutingResults_TimeToReverseInflowPeak":
						value = fileSection.GetTimeToReverseInflowPeak(elementID);
						break;
					case "ICPMRoutingResults_TimeToReverseOutflowPeak":
						value = fileSection.GetTimeToReverseOutflowPeak(elementID);
						break;
					default:
						break;
				}
			}

			return value;
		}
	}
}
