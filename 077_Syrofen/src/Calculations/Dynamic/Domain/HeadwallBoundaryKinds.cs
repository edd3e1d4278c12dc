using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.Dynamic.Domain
{
	// The headwall boundary kinds the result brokers compare a headwall's derived HeadwallBoundaryType
	// result with, under the four enum names below. That result holds 183's
	// HeadwallNetworkConnectionType, whose values 139's HeadwallNetworkBoundaryType names (Outlet 1,
	// PondOutlet 2): a kind that means one of them stands on it; a kind no stored value holds has a
	// value of its own (77001..), so its branch is never taken.

	/// <summary>
	/// Headwall boundary kinds read by the bounding-depth and flow-out brokers.
	/// </summary>
	public enum HeadwallBoundaryType
	{
		// The network leaves through the headwall.
		Boundary = (int)HeadwallNetworkBoundaryType.Normal,
		// The headwall takes flow out of a pond upstream.
		PondOutlet = (int)HeadwallNetworkBoundaryType.Pond,
		Depth = 77001,
		TailwaterElevation = 77002,
		FreeFalling = 77003,
		HydrographNode = 77004,
		InflowNodeWithInflow = 77005
	}

	/// <summary>
	/// Headwall boundary kinds read by the basic hydraulic grade broker.
	/// </summary>
	public enum HeadwallBoundaryTypeEnum
	{
		// The headwall takes flow out of a pond upstream.
		UpstreamPond = (int)HeadwallNetworkBoundaryType.Pond,
		TidalBoundary = 77011,
		WeirOutlet = 77012
	}

	/// <summary>
	/// The solver's headwall boundary kinds read by the flow-in broker.
	/// </summary>
	public enum tagHeadwallBoundaryType
	{
		bt_REGSE3 = 77021,
		bt_OUTLETCONTROL = 77022,
		bt_WEIR = 77023
	}

	/// <summary>
	/// Holds the headwall boundary kinds read by the bounding hydraulic grade broker.
	/// </summary>
	public static class Headwall
	{
		public enum BoundaryTypeEnum
		{
			// The headwall takes flow out of the pond upstream of it (its Physical_UpstreamPondID).
			Pond = (int)HeadwallNetworkBoundaryType.Pond,
			// The network leaves through the headwall.
			Outfall = (int)HeadwallNetworkBoundaryType.Normal,
			Channel = 77031
		}
	}
}
