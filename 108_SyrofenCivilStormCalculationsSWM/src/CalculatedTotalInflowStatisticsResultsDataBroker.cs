/*
 * Answers node statistic queries from a scenario's SW2 results: peak total inflow, the time of
 * that peak, and maximum outflow. Each query needs an open reader and a mapped node, and returns
 * NaN otherwise or for an unknown field. Values are read from summary statistics, not from time
 * steps, so the timeStep argument is unused. Over-time requests are not supported.
 */
using System;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain;


namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
	public class CalculatedTotalInflowStatisticsResultsDataBroker : SWMMResultRecordDataBrokerBase
	{
		public CalculatedTotalInflowStatisticsResultsDataBroker(SWMMResultDataConnection resultDataConnection) :
			base(resultDataConnection, "StandardNodeStatistics")
		{ }

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			SW2ResultReader sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
			if (sw2Reader.IsOpen() && SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
			{
				int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);

				switch (fieldTypeName)
				{
					case ResultFieldTypes.StandardNodeStatistics_MaxCalcedInflow:
						// The statistic is cast to double so that every branch returns the same
						// boxed type.
						return (double) sw2Reader.NodeStatistics.GetResult(NodeStatistics.MaxTotalInflow, nodeIndex);

					case ResultFieldTypes.StandardNodeStatistics_TimeToMaxInflow:
						return (double) sw2Reader.NodeStatistics.GetResult(NodeStatistics.MaxTotalInflowTime, nodeIndex);

					case ResultFieldTypes.StandardNodeStatistics_MaximumOutflow:
						return GetMaximumOutflowForNode(sw2Reader, elementID, nodeIndex);

					default:
						return double.NaN;
				}
			}

			return double.NaN;
		}

		private double GetMaximumOutflowForNode(ISW2ResultReader reader, int elementID, int nodeIndex)
		{
			var typeID = (DomainElementType) ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
			// Only outfall and pond elements read maximum outflow, taken from the storage
			// statistics at the node's index; every other element type gets NaN.
			if (typeID == DomainElementType.OutfallElementManager || typeID == DomainElementType.PondElementManager)
			{
				return reader.StorageStatistics.GetResult(SW2StorageStatistics.MaxOutflow, nodeIndex);
			}
			else
			{
				return double.NaN;
			}
		}

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			// Summary statistics have no time series, so any over-time request throws
			// NotSupportedException.
			throw new NotSupportedException();
		}
	}
}
