namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Starts at 1, so no member has the default value 0.
	/// </summary>
	public enum NetworkCalcType
	{
		SCS = 1,
		Rational,
		Other,
		// Other names the H&H solver (085) uses.
		HYGonly = 4
	}
}
