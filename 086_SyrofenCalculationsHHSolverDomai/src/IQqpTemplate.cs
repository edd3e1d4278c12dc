using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IQqpTemplate : IHHElement, ITxyTable
	{
		ITtcCurve Ttc { get; }

		/// <summary>
		/// Inserts a new curve at the given index for the given Tc and returns it.
		/// </summary>
		IQqpCurve AddQqpCurveAt(int index, double tc );

		IQqpCurve[] QqpCurves { get; }
	}
}
