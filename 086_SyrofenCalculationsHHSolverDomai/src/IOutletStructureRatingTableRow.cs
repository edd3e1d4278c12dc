using Syrofen.Calculations.Support;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IOutletStructureRatingTableRow
	{
		/// <summary>
		/// The convergence values report the downstream RENDATIA and flow error for this pond elevation.
		/// </summary>
		double PondWaterSurfaceElevation { get; }

		double Flow { get; }

		double HeadwaterRENDATIA { get; }

		double ConvergeDownstreamRENDATIA { get; }

		double NextDownstreamRENDATIA { get; }

		double DownstreamRENDATIAError { get; }

		double QSumError { get; }

		double TailwaterElevation { get; }

		double Error { get; }
	}
}
