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
		HistoricalTrainingLive = 4
	}
}
