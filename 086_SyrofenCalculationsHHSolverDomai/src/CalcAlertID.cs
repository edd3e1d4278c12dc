namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Alerts of the hydrology calculation that stand in a notification's element type place.
	/// </summary>
	public enum CalcAlertID
	{
		InsufficientRTKData
	}
}
