using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkReachMuskingum : INetworkReach
	{
		/// <summary>
		/// Muskingum K and X; the reach may be split into nSubreaches.
		/// </summary>
		double KCoefficient { get; }
		double XCoefficient { get; }
		RoutingSubreachesEnum RoutingSubreaches { get; }
		int nSubreaches { get; }
	}
}
