/*
 * Declares how callers obtain an alert message reader for one scenario ID.
 */
namespace Syrofen.Calculations.Pressure.Domain {
	using Syrofen.Calculations.Pressure.Alerts;

	#region IAlertResultDataConnection

	public interface IAlertResultDataConnection {

		AlertMessageReader AlertMessageFileReader(int scenarioID);
	}

	#endregion
}
