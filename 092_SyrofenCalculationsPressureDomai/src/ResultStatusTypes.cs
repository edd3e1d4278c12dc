namespace Syrofen.Calculations.Pressure.Domain
{
	/// <summary>The state of a tank at a time step, as its results show it.</summary>
	public enum TankReveresAnalyzeOptions
	{
		Balanced = 0,
		Filling = 1,
		Emptying = 2,
		Full = 3,
		Empty = 4
	}

	/// <summary>
	/// A link's status code in the engine's results (the codes that the brokers' status constants
	/// read), with the state of a flow control valve that does not throttle.
	/// </summary>
	public enum StatusType
	{
		StatusCannotDeliverHead = 0,
		StatusTemporarilyClosed = 1,
		StatusClosed = 2,
		StatusOpen = 3,
		StatusActive = 4,
		StatusCannotDeliverFlow = 5,
		StatusFCVCannotDeliverFlow = 6,
		StatusCannotDeliverPressure = 7,
		StatusNoTorquingForFCV = 8
	}
}
