namespace Syrofen.Calculations.Pressure.ResultsReader
{
	/// <summary>
	/// The kind of a link as the pressure engine's results file records it (the status messages'
	/// link types), numbered as the engine numbers its links.
	/// </summary>
	public enum LinkTypes
	{
		CVPipe = 0,
		Pipe = 1,
		Pump = 2,
		PRV = 3,
		PSV = 4,
		PBV = 5,
		FCV = 6,
		TCV = 7,
		GPV = 8,
		Valve = 9,
		ValveToTank = 10
	}
}
