using System;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.Pressure.Domain
{
	/// <summary>
	/// Whether a closable element (a pipe, pump or valve, a link of the engine) is open at each time
	/// step, from its status codes in the results.
	/// </summary>
	public class WaterClosableElementsResultsDataBroker : WaterResultRecordDataBrokerBase
	{
		public WaterClosableElementsResultsDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, "IdahoClosableElementResults")
		{
		}

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
			if (reader == null || !reader.LinkIDExists(elementID.ToString()))
				return new bool[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
			DomainElementType domainElementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
			double[] statuses = reader.GetStatusesForAllTimeSteps(elementID.ToString());
			bool[] opened = new bool[statuses.Length];
			for (int i = 0; i < statuses.Length; i++)
				opened[i] = GetIsOpened(elementID, domainElementType, statuses[i]);
			return opened;
		}

		// Closed and temporarily closed links are shut; any other state lets flow through.
		protected virtual bool GetIsOpened(int elementID, DomainElementType domainElementType, double statusID)
		{
			return statusID != (double)StatusType.StatusClosed && statusID != (double)StatusType.StatusTemporarilyClosed;
		}
	}

	/// <summary>
	/// Whether a directed node (a valve or pump placed on a node, a link of the engine) passes flow
	/// at each time step.
	/// </summary>
	public class WaterDirectedNodeResultsDataBroker : WaterResultRecordDataBrokerBase
	{
		public WaterDirectedNodeResultsDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, "IdahoDirectedNodeResults")
		{
		}

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
			if (reader == null || !reader.LinkIDExists(elementID.ToString()))
				return new bool[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
			double[] flows = reader.GetFlowsForAllTimeSteps(elementID.ToString());
			bool[] flowing = new bool[flows.Length];
			for (int i = 0; i < flows.Length; i++)
				flowing[i] = flows[i] != 0;
			return flowing;
		}
	}
}
