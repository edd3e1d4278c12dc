using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IKirpichTcMethod : ITcMethod, IWriteable, IReadable, ICloneable<ITcMethod>
	{
		/// <summary>
		/// TcMultiplier scales the Kirpich time computed from the length and slope.
		/// </summary>
		double HydraulicLength { get; set; }
		double Slope { get; set; }
		double TcMultiplier { get; set; }
	}
}
