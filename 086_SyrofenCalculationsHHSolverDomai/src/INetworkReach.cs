using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkReach : INetworkElement
	{
		/// <summary>
		/// Selects the routing interface this reach also implements.
		/// </summary>
		ReachTypeEnum ReachType { get; }
	}
}
