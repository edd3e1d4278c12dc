using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface ILengthAndVelocityTcMethod : ITcMethod, IWriteable, IReadable, ICloneable<ITcMethod>
	{
		/// <summary>
		/// The travel time is taken from the hydraulic length and the velocity.
		/// </summary>
		double HydraulicLength { get; set; }
		double Velocity { get; set; }
	}
}
