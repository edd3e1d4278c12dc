namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Unknown is -1 so it stays apart from the real output kinds, which run from 0.
	/// </summary>
	public enum OutletOutputType
	{
		Unknown = -1,
		WithStructures = 0,
		SingleStructure = 1,
		Composite = 2,
		// Kinds the H&H solver (085) uses.
		Loss = 3, Normal = 4
	}
}
