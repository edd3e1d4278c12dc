using System;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Result broker of a record type that the engine gives no results for: every value is NaN,
	/// one per time step of the scenario.
	/// </summary>
	public class NullResultRecordDataBroker : ResultRecordDataBrokerBase
	{
		public NullResultRecordDataBroker(IResultDataConnection resultDataConnection, string resultRecordTypeName)
			: base(resultDataConnection, resultRecordTypeName)
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			return double.NaN;
		}

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			double[] values = new double[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
			for (int i = 0; i < values.Length; i++)
				values[i] = double.NaN;
			return values;
		}
	}
}
