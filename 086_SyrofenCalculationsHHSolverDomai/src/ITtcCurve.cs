namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// The T/Tc ordinates that the Q/Qp curves of a template share.
	/// </summary>
	public interface ITtcCurve : ISeries<double>
	{
	}
}
