namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// How a headwall bounds the network, as the result brokers (101, 098) and 204's element editors read the
	/// headwall's derived HeadwallBoundaryType result. That result
	/// holds 183's HeadwallNetworkConnectionType (PondInlet 0, Outlet 1, PondOutlet 2, Inlet 3, InvalidConnection 4):
	/// the callers' names stand on those values by what they read; Unknown, Inflow and StreamRating have no stored
	/// counterpart and take values of their own.
	/// </summary>
	public enum HeadwallNetworkBoundaryType
	{
		Unknown = -1,
		// The headwall discharges into a pond (PondInlet): its results are on its own node.
		OutletStructure = 0, RENDATIATailwater = 0, LiftStation = 0, Dynamic = 0,
		// The network leaves through the headwall (Outlet): its results are on its boundary record.
		Normal = 1, BoundaryNode = 1, NormalDepth = 1, Free = 1,
		// The headwall takes flow out of a pond upstream (PondOutlet): its results are the pond's.
		Pond = 2, PumpStation = 2,
		// The network starts at the headwall (Inlet): its results are on its own node.
		HeadElevation = 3, Grate = 3, Culverts = 3,
		// No valid connection (InvalidConnection); the system-flow brokers take a boundary condition type of 4
		// as an outfall, which 101's local-flow broker reads as SystemFlow.
		None = 4, SystemFlow = 4,
		Inflow = 100101, StreamRating = 100102,
		// Members the storm manhole and conduit readers (100) name.
		HeadwallOnly = 100201, CulvertHeadwall = 100202, HeadwallCrossSection = 100203, CrossSectionOnly = 100204
	}
}
