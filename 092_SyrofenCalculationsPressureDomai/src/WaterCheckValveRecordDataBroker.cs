/*
 * Answers time series queries for check valve results through the element's output reader. A
 * missing reader, a link ID absent from the results, or an unrecognized field name each produce
 * the base class's NaN-filled array. Otherwise the field name selects signed flows, absolute
 * flows, pressure or hydraulic grade at a directed node, or per-step valve statuses.
 */
using System;
using System.Globalization;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Pressure.Domain
{
	public sealed class WaterCheckValveRecordDataBroker : WaterResultRecordDataBrokerBase
	{
		public WaterCheckValveRecordDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, "IdahoCheckValveResults")
		{
		}
		public sealed override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
			if (reader != null)
			{
				// IDs are formatted with the invariant culture, so the lookup text does not depend
				// on the current culture.
				if (reader.LinkIDExists(elementID.ToString(CultureInfo.InvariantCulture)))
				{
					if (fieldTypeName.Equals("IdahoCheckValveResults_Discharge"))
					{
						return
							reader.GetFlowsForAllTimeSteps(
								elementID.ToString(CultureInfo.InvariantCulture));
					}
					if (fieldTypeName.Equals("IdahoCheckValveResults_AbsoluteFlow"))
					{
						// Each step's flow is replaced by its magnitude, so a reverse flow of -3.2
						// becomes 3.2.
						double[] absoluteFlows =
							reader.GetFlowsForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
						for (int i = 0; i < absoluteFlows.Length; i++)
						{
							absoluteFlows[i] = Math.Abs(absoluteFlows[i]);
						}
						return absoluteFlows;
					}
					if (fieldTypeName.Equals("IdahoCheckValveResults_CheckValvePressure"))
					{
						// Pressure and grade are read at the node returned by GetDirectedNodeToID
						// for this link, not at the link itself.
						int nodeIdThatIsNotDownstreamOfThisLink =
							GetDirectedNodeToID(elementID);
						return
							reader.GetPressuresForAllTimeSteps(
								nodeIdThatIsNotDownstreamOfThisLink.ToString(CultureInfo.InvariantCulture));
					}
					if (fieldTypeName.Equals("IdahoCheckValveResults_CheckValveHydraulicGrade"))
					{
						int nodeIdThatIsNotDownstreamOfThisLink =
							GetDirectedNodeToID(elementID);
						return
							reader.GetHydraulicGradesForAllTimeSteps(
								nodeIdThatIsNotDownstreamOfThisLink.ToString(CultureInfo.InvariantCulture));
					}
					if (fieldTypeName.Equals("ValveResultControlStatus"))
					{
						// Raw per-step status values are translated through GetValveStatusFrom
						// using the link's type from the reader, which gives an int array rather
						// than doubles.
						double[] lossCoefficients =
							reader.GetStatusesForAllTimeSteps(
								elementID.ToString(CultureInfo.InvariantCulture));
						int[] statusValues = new int[lossCoefficients.Length];
						int linkType = reader.GetLinkType(elementID.ToString(CultureInfo.InvariantCulture));
						for (int i = 0; i < lossCoefficients.Length; i++)
						{
							statusValues[i] = GetValveStatusFrom(linkType, lossCoefficients[i]);
						}
						return statusValues;
					}
					return NaNDoubleArray(scenarioID);
				}
			}
			return NaNDoubleArray(scenarioID);
		}
	}
}
