using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IQqpCurve : ISeries<double>
	{
		/// <summary>
		/// The Q/Qp curve for one time of concentration.
		/// </summary>
		double Tc { get; }
	}
}
