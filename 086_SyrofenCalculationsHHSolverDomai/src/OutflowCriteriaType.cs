namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Outflow limit is either entered by the user or taken from predeveloped conditions.
	/// </summary>
	public enum OutflowCriteriaType
	{
		UserDefined = 0,
		Predeveloped,
		// Other names the H&H solver (085) uses.
		MaximumFlow = 2
	}
}
