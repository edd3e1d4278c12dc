namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// No explicit values, so reordering members changes the numbers behind them.
	/// </summary>
	public enum SCSRainfallType
	{
		TypeI,
		TypeIA,
		TypeII,
		TypeIII,
		DMTypeII,
		DMTypeIII,
		// Other names the H&H solver (085) uses.
		Type1 = TypeI, Type1A = TypeIA, Type2 = TypeII, Type3 = TypeIII, CenterUsersDM2 = DMTypeII,
		CenterUsersDM3 = DMTypeIII
	}
}
