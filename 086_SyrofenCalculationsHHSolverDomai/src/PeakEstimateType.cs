namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Numbered explicitly from 1, so a zero value is not any estimate type.
	/// </summary>
	public enum PeakEstimateType
	{
		MinimumEstimate = 1,
		LinearEstimate = 2,
		Curvilinear = 3,
		MaximumEstimate = 4,
		TotalOutflow = 5,
		InflowHydrograph = 6,
		// Kinds the H&H solver (085) uses.
		NotDefined = 7,
		BasinElevDischarge = 8,
		// The SCS estimate 204's peak flow estimated storage lists.
		Scs = 20401
	}
}
