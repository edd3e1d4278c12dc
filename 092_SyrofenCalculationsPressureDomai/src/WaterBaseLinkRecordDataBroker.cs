/*
 * Abstract base for link result brokers that only forwards the connection and broker name to
 * WaterResultRecordDataBrokerBase.
 */
using Syrofen.Support.Support;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.Pressure.Domain
{
	public abstract class WaterBaseLinkRecordDataBroker : WaterResultRecordDataBrokerBase
	{
		public WaterBaseLinkRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
			: base(resultDataConnection, resultBrokerName)
		{
		}
	}
}
