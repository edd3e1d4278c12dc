namespace Syrofen.Water.Forms
{
	/// <summary>
	/// Numeric values are explicit and must stay stable.
	/// </summary>
	public enum SCADASimulationModeType
	{
		Baseline = 0,
		Historical = 1,
		Live = 2,
		LiveAuto = 3,
		HistoricalTrainingLive = 4,
		// Modes the simulator's options grid lays out: an end-to-end run and a historical
		// auto-tuning run.
		EndtoEnd = 5,
		HistoricalAutotuning = 6
	}
}
