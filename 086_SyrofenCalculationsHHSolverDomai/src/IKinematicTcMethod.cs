using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IKinematicTcMethod : ITcMethod, IWriteable, IReadable, ICloneable<ITcMethod>
	{
		/// <summary>
		/// The rainfall curve is needed because the kinematic time depends on intensity;
		/// AdditionalTime is added to the computed time.
		/// </summary>
		IIntensityRainfallCurve Rainfall { get; set; }
		double HydraulicLength { get; set; }
		double Slope { get; set; }
		double ManningsN { get; set; }
		double AdditionalTime { get; set; }
	}
}
