namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	/// <summary>
	/// The stored kinds of a diversion link that the divider adapter writes. The diversion link
	/// builder reads 0 as a rating table, 1 as a
	/// cutoff and 3 as a weir; no stored kind is known for a pumped diversion or for flow that
	/// stays in the pipe, so those two take negative values that no stored kind has.
	/// </summary>
	public static class DiversionTypes
	{
		public const int SpreadSheetDiversion = 0;
		public const int DiversionCurve = 1;
		public const int WeirDiversion = 3;
		public const int FlowThatStaysInPipe = -1;
		public const int PumpedDiversion = -2;
	}
}
