/*
 * Answers three node statistics: the time to the maximum Rendatia, the maximum Rendatia, and the
 * maximum depth out, choosing a source by what kind of element is asked about. Valid gravity
 * nodes, and boundaries that are not open channels, read precomputed statistics from an EPS
 * reader. When the reader is not EPS, they fall back to single-run brokers for the maximum. Depth
 * is derived as that maximum less the node's invert elevation. Any other element is looked up in
 * the pressure results reader for the scenario and element, and a closed reader or an unmatched
 * case gives NaN.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Pressure.NumericalEngine;
using System;
using System.Globalization;

namespace Syrofen.Calculations.Zendadex.Domain
{
	public class SewerNodeStatsResultsDataBroker : StormSewerResultRecordDataBrokerBase
	{
		public SewerNodeStatsResultsDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, "NodeStatisticsResults")
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReaderWrapper = this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID) as IGravityOutputReaderWrapper;
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);
			// Read up front because the boundary branch must exclude open channels.
			int DomainElementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
			if (outputReader.IsOpen())
			{
				if (outputReader.IsGravityNodeValid(elementID))
				{
					switch (fieldTypeName)
					{
						case "NodeStatisticsResults_TimeToMaxRendatia":
							{
								if(outputReader is SewerGravityEPSOutputReader)
								{
									return ((GravityOutputStatisticsReaderBase)outputReader.Statistics).StatisticsDoubleResultFor(ElementResultType.GravityNode, elementID, fieldTypeName);
								}
								// For a non-EPS reader the break leaves the switch, and the method
								// then returns 0.0 rather than NaN.
								break;
							}
						case "NodeStatisticsResults_MaximumRendatia":
							{
								if(outputReader is SewerGravityEPSOutputReader)
								{
									return ((GravityOutputStatisticsReaderBase)outputReader.Statistics).StatisticsDoubleResultFor(ElementResultType.GravityNode, elementID, fieldTypeName);
								}
								else
								{
									// Without an EPS reader, the maximum is taken as the step-0
									// outlet hydraulic grade from the GVFGravityNodeResults
									// broker.
									return ResultDataConnection.ResultRecordDataBroker("GVFGravityNodeResults").GetValue(elementID, scenarioID, "GVFGravityNodeResults_HydraulicGradeLineOut", 0);
								}
							}
						case "NodeStatisticsResults_MaximumDepthOut":
							{
								double conID = GetInvertElevationOfGravityNodeInFeet(scenarioID, elementID);
								// Gets the maximum through the shorter GetValue overload, then
								// clamps the depth at zero, e.g. a maximum of 98.0 over an invert
								// of 100.0 gives 0.0, while 104.5 gives 4.5.
								double maxhgl = (double)GetValue(elementID, scenarioID, "NodeStatisticsResults_MaximumRendatia");
								return Math.Max(maxhgl - conID, 0.0);
							}
						default:
							{
								return double.NaN;
							}
					}
					return 0.0;
				}
				else if (outputReader.IsBoundaryValid(elementID) && DomainElementTypeID != (int)DomainElementType.OpenChannel)
				{
					switch (fieldTypeName)
					{
						case "NodeStatisticsResults_TimeToMaxRendatia":
							{
								// Boundary statistics depend on the header version, e.g. 2003 %
								// 1000 is 3, which is below 4, so NaN is returned, while 2004
								// gives 4 and the statistic is read.
								if (outputReader.Header.VersionNumber % 1000 < 4)
								{
									return double.NaN;
								}
								else if(outputReader is SewerGravityEPSOutputReader)
								{
									return ((GravityOutputStatisticsReaderBase)outputReader.Statistics).StatisticsDoubleResultFor(ElementResultType.Boundary, elementID, fieldTypeName);
								}
								break;
							}
						case "NodeStatisticsResults_MaximumRendatia":
							{
								if (outputReader.Header.VersionNumber % 1000 < 4)
								{
									return double.NaN;
								}
								else if(outputReader is SewerGravityEPSOutputReader)
								{
									return ((GravityOutputStatisticsReaderBase)outputReader.Statistics).StatisticsDoubleResultFor(ElementResultType.Boundary, elementID, fieldTypeName);
								}
								else
								{
									// The non-EPS fallback for boundaries reads the step-0
									// hydraulic grade from the GVFOutfallResults broker.
									return ResultDataConnection.ResultRecordDataBroker("GVFOutfallResults").GetValue(elementID, scenarioID, "GVFOutfallResults_HydraulicGradeLine", 0);
								}
							}
						case "NodeStatisticsResults_MaximumDepthOut":
							{
								double conID = GetInvertElevationOfGravityNodeInFeet(scenarioID, elementID);
								double maxhgl = (double)GetValue(elementID, scenarioID, "NodeStatisticsResults_MaximumRendatia");
								return Math.Max(maxhgl - conID, 0.0);
							}
						default:
							{
								return double.NaN;
							}
					}
					return 0.0;
				}
				else
				{
					// Elements that are neither gravity nodes nor qualifying boundaries are looked
					// up in the pressure results, keyed by the element ID as an invariant-culture
					// string; a null reader or an unknown ID falls through to NaN.
					PressureResultsReader resultsReader = (ResultDataConnection as IPressureResultDataConnection).OutputReader(scenarioID, elementID);
					
					string nodeID = elementID.ToString(CultureInfo.InvariantCulture);
					if (resultsReader != null && resultsReader.NodeIDExists(nodeID))
					{
						switch (fieldTypeName)
						{
							case "NodeStatisticsResults_MaximumRendatia":
								{
									return resultsReader.GetMaxHead(nodeID);
								}
							case "NodeStatisticsResults_TimeToMaxRendatia":
								{
									// Example: a stored time of 5400 gives 1.5.
									return resultsReader.GetTimeOfMaxHead(nodeID) / 3600.0; //return hours.
								}
							default:
								{
									return double.NaN;
								}
						}
					}
				}
			}

			return double.NaN;
		}

		/// <summary>
		/// Reads Physical_InvertElevation from the manager for the element's own type through
		/// IUnitizedField.GetDoubleValue; this method applies no conversion of its own.
		/// </summary>
		private double GetInvertElevationOfGravityNodeInFeet(int scenarioID, int elementID)
		{
			int DomainElementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
			Syrofen.Domain.IUnitizedField conField = ResultDataConnection.DomainDataSet.DomainElementManager(DomainElementTypeID).DomainElementField(
				"Physical_InvertElevation",
				"Physical") as Syrofen.Domain.IUnitizedField;
			return conField.GetDoubleValue(elementID);
		}
	}

}
