/*
 * Holds named string and integer constants for product and solver filters. Because they are const,
 * their values are compiled into each caller, so a caller must be rebuilt to see a change.
 */
using Syrofen.Support.Support;
public struct StandardProductFilters
{
	public const string SewerGEMS = "Ixsalio";
	public const string CivilStorm = "Garvivik";
	public const string SewerCAD = "Zendadex";
	public const string StormCAD = "Melrevik";
	public const string ImplicitSolver = "CivilStormDynamicEngine";
	public const string GVFConvexSolver = "GVFPressureEngine";
	public const string GVFRationalSolver = "GVFEngine";
	public const string ExplicitSolver = "SwmmEngine";
	public const string UrbanSolver = "UrbanFloodEngine";
	/// <summary>
	/// These are the integer partners of the five solver name strings above, in the same order.
	/// </summary>
	public const int ImplicitSolverEngine = -719657520;
	public const int GVFConvexSolverEngine = 984385593;
	public const int GVFRationalSolverEngine = 98226972;
	public const int ExplicitSolverEngine = 903456527;
	public const int UrbanFloodSolverEngine = 796754351;
}
