namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Keys of labels that the hydrology elements look up through TextManager.
	/// </summary>
	public static class SharedLabels
	{
		public const string TcDataList = "TcDataList";
	}
}
