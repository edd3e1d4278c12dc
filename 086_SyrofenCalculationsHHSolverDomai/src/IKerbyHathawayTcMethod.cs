using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IKerbyHathawayTcMethod : ITcMethod, IWriteable, IReadable, ICloneable<ITcMethod>
	{
		/// <summary>
		/// Inputs to the Kerby-Hathaway time of concentration method.
		/// </summary>
		double HydraulicLength { get; set; }
		double ManningsN { get; set; }
		double Slope { get; set; }
	}
}
