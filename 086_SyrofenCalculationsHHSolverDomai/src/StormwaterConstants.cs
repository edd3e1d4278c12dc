namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Keys shared by the input checks of the hydrology elements.
	/// </summary>
	public static class StormwaterConstants
	{
		/// <summary>
		/// The source key of a check made before the calculation, as the Tc methods give it.
		/// </summary>
		public const string SourceFileForValidation = "PreCalculationSource";
	}
}
