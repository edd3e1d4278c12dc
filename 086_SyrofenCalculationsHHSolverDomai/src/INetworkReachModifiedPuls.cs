using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkReachModifiedPuls : INetworkReach
	{
		/// <summary>
		/// OverflowChannel and OverflowHeight apply according to OverflowChannelType.
		/// </summary>
		double Length { get; }
		RoutingSubreachesTypeEnum RoutingSubreaches { get; }
		/// <summary>
		/// The explicit subreach count, read together with RoutingSubreaches.
		/// </summary>
		int nSubreaches { get; }
		IDataHeader Channel { get; }
		OverflowChannelTypeEnum OverflowChannelType { get; }
		IDataHeader OverflowChannel { get; }
		double OverflowHeight { get; }

	}
}
