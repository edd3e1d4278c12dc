using System.Collections.Generic;

using System.Collections;
using Syrofen.Support.User;

namespace Syrofen.Calculations.GVFSolver
{
	/// <summary>
	/// This interface represents the results of a Pond Route calculation.
  /// </summary>
  /// <remarks>This interface should only be constructed be the class that implements IPondRouteCalculator.</remarks>
	public interface IPondRouteResults
  {
		/// <summary>
		/// The outflow, elevation and volume arrays are read together by time step.
		/// </summary>
		double[] Outflow { get; }
		double[] Elevation { get; }
		double[] Volume { get; }
		IOutletRatingCurve OutletRatingCurve { get; }
		/// <summary>
		/// This is an int, not a bool.
		/// </summary>
		int HasControlStructure{ get; }
		double ControlInvert { get; }
	}

	public interface IPondRouteCalculator 
	{
		/// <summary>
		/// Inflow is a series of values read at the given time step over the given duration,
		/// starting from the initial elevation.
		/// </summary>
		IPondRouteResults Calculate(int pondID, double[] inflow, double timeStep, double duration, double initialElevation);
		IList<IUserNotification> Validate(int pondID);
		IList CalculateRatingCurve(int pondID);
    /// <summary>
    /// Messages gathered by the calculator; the validation methods also return their own lists.
    /// </summary>
    List<IUserNotification> Messages { get; }
		double PondVoumeAt( int pondID, double elevation );
	}
}
