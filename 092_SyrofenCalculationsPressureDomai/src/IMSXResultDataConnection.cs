/*
 * Declares how callers obtain an MSX analysis results file reader for a scenario ID.
 */
namespace Syrofen.Calculations.Pressure.Domain {
	using Syrofen.Calculations.Pressure.MSXResultsReader;

	#region IMSXResultDataConnection

	public interface IMSXResultDataConnection {
		
		MSXAnalysisResultsFileReader MSXOutputReader(int scenarioID);
	}

	#endregion
}
