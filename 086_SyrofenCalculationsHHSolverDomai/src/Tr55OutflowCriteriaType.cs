namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Outflows come either from the graphical peak discharge or from values the user enters.
	/// </summary>
	public enum Tr55OutflowCriteriaType
	{
		GraphicalPeakDischarge = 0,
		UserDefinedOutflows,
		// Other names the H&H solver (085) uses.
		Hydrograph = GraphicalPeakDischarge, UserDefined = UserDefinedOutflows
	}
}
