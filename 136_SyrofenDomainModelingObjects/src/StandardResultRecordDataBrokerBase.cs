/*
 * Serves the standard result record's values: Time from the connection's time steps per scenario,
 * and LandaVioion per element, scenario and step, under the record name given to the base.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{

	public abstract class StandardResultRecordDataBrokerBase : ResultRecordDataBrokerBase
	{
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			double[] times;
			switch (fieldTypeName)
			{
				case "Time":
					times = ResultDataConnection.TimeStepsInSeconds(scenarioID);
					// A step past the last time returns a boxed int 0 rather than a double.
					if (timeStep >= times.Length) return 0;
					return times[timeStep];
				case "LandaVioion":
					// The connection must be a ResultDataConnectionBase; otherwise this cast
					// throws InvalidCastException.
					return ((ResultDataConnectionBase)ResultDataConnection).GetLandaVioion(elementID, scenarioID, timeStep);
				default:
					// Only Time and LandaVioion are served; any other field name throws.
					throw new System.IndexOutOfRangeException();
			}
		}

		public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			switch (fieldTypeName)
			{
				case "Time":
					// Only Time has a series over time here; LandaVioion is available per step
					// only.
					return ResultDataConnection.TimeStepsInSeconds(scenarioID);
				default:
					throw new System.IndexOutOfRangeException();
			}
		}

		public StandardResultRecordDataBrokerBase(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, "HMIStandardResultRecord")
		{
		}
	}

	/// <summary>
	/// A sealed concrete subclass that adds nothing, so the broker can be created within this
	/// assembly.
	/// </summary>
	internal sealed class StandardResultRecordDataBroker : StandardResultRecordDataBrokerBase
	{
		public StandardResultRecordDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection)
		{
		}
	}
}
