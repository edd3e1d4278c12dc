namespace Syrofen.Calculations.Zendadex.OutputReader
{
	/// <summary>
	/// The sewer engine's calculation options as its result file records them.
	/// </summary>
	public static class ZendadexCalculationOptions
	{
		/// <summary>
		/// The time analysis type at byte 8 of the result file, numbered as the calculation
		/// options' TimeAnalysisType field.
		/// </summary>
		public enum CalculationType
		{
			SteadyState = 0,
			ExtendedPeriodSimulation = 1
		}
	}
}
