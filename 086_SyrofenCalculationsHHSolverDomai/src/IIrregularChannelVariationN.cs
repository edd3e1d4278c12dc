using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// This is for specifying n-values that vary with depth.
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IIrregularChannelVariationN
	{
		/// <summary>
		/// One row of depth-varying roughness: the n value used at this elevation in the given
		/// zone.
		/// </summary>
		double Elevation { get; set; }
		double N { get; set; }
		double Zone { get; set; }
	}

}
