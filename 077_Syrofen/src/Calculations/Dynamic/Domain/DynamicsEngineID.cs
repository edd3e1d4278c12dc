namespace Syrofen.Calculations.Dynamic.Domain
{
	/// <summary>
	/// The outside engines whose link results the standard link depth broker reads in their own way
	/// (that broker compares them with a link's element type id). No element type of the data sets
	/// here has these ids, so the dynamic-wave solver's own branch is taken.
	/// </summary>
	public enum DynamicsEngineID
	{
		SWMM5 = -3277,
		HEC_RAS = -3278
	}
}
