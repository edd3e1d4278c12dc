/*
 * Serves detention time results for a single pond element, read from the pond section of the
 * scenario's opened results file. GetValue returns a boxed double.NaN unless a reader is open and
 * its header lists the element. Otherwise it dispatches on the exact field type name to one
 * pond-section getter keyed by elementID. Unmatched names also return NaN, and timeStep is not
 * used.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Nodes
{
	public class DetentionTimeResultsRecordDataBroker : HHResultRecordDataBrokerBase
	{

		/// <summary>
		/// The record type name passed to the base is the prefix shared by every field type name in
		/// the switch below.
		/// </summary>
		public DetentionTimeResultsRecordDataBroker(IResultDataConnection resultDataConnection)

			: base(resultDataConnection, "DetentionTimeResults")
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			object value = double.NaN;
			IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor(scenarioID);
			// The && short-circuits, so the header is read only when a reader exists; for example,
			// an element ID absent from the header yields NaN without the pond section being
			// touched.
			if (fileReader != null && fileReader.HeaderSection.ContainsElement(elementID))
			{
				var fileSection = fileReader.GetSectionOfType(OutputSectionType.Ponds) as IPondFileSectionReader;

				switch (fieldTypeName)
				{
					case "DetentionTimeResults_PeakTimeOut":
						value = fileSection.GetPeakTimeOut(elementID);
						break;
					case "DetentionTimeResults_PeakTimeIn":
						value = fileSection.GetPeakTimeIn(elementID);
						break;
					case "DetentionTimeResults_PeakToPeak":
						value = fileSection.GetPeakToPeak(elementID);
						break;
					case "DetentionTimeResults_CentInflow":
						value = fileSection.GetCentInflow(elementID);
						break;
					case "DetentionTimeResults_CentOutflow":
						value = fileSection.GetCentOutflow(elementID);
						break;
					case "DetentionTimeResults_CentToCent":
						value = fileSection.GetCentToCent(elementID);
						break;
					case "DetentionTimeResults_IncrPlugFlow":
						value = fileSection.GetIncrPlugFlow(elementID);
						break;
					case "DetentionTimeResults_LargePlugTime":
						value = fileSection.GetLargePlugTime(elementID);
						break;
					case "DetentionTimeResults_LargePlugT1":
						value = fileSection.GetLargePlugT1(elementID);
						break;
					case "DetentionTimeResults_LargePlugT2":
						value = fileSection.GetLargePlugT2(elementID);
						break;
					case "DetentionTimeResults_LargePlugVol":
						value = fileSection.GetLargePlugVol(elementID);
						break;
					default:
						break;
				}
			}

			return value;
		}
	}
}
