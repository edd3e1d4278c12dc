using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Zendadex.Domain
{
	/// <summary>
	/// Not to be confused with ZendadexOutputReaderWrapper.  This is a class that
	/// reads the user notifications from the header of the archive file and provides it back
	/// to the user in an easy-to-digest manner.
	/// </summary>
	public class ZendadexNotificationDataBroker : StormSewerUserNotificationDataBrokerBase
	{
		/// <summary>
		/// Reads user notifications from the archive header and serves them on the uber time axis.
		/// </summary>
		public ZendadexNotificationDataBroker(ZendadexResultDataConnection dataConnection)
			: base(dataConnection)
		{
		}
		/// <summary>
		/// Notifications are keyed by hydraulic step, so each uber step index is mapped back; -1
		/// means that uber step has no hydraulic counterpart.
		/// </summary>
		protected override int GetTranslatedTimeStepIndex(int scenarioID, int timeStepIndex)
		{
			return ((ZendadexResultDataConnection)ResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, timeStepIndex);
		}
	}
}
