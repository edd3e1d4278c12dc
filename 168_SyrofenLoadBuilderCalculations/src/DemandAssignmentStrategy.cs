namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	///  How a load found nearest to a link is given to the link's end nodes. The models store the
	///  value as an int, so the values are fixed.
	/// </summary>
	public enum DemandAssignmentStrategy
	{
		// How NearestPipeEngine splits a meter's usage between the two ends of its nearest pipe.
		EqualDistribution = 0,
		DistanceWeighted = 1,
		ClosestNode = 2,
		FarestNode = 3,

		// How a property connection's demand is shared between the ends of its link (the share
		// the load builder writes to the connection).
		UseDefaultNone = 4,
		UseDistance = 5,
		UseLoadProximity = 6,
		UseNodeConnectivity = 7,
		UseNodeProximity = 8,

		// Which customer goes to which pipe when customers are connected to their nearest pipes.
		LargestDemandToLargestPipe = 9,
		OldestDemandToOldestPipe = 10,
		YoungestDemandToYoungestPipe = 11,
		ClosestDemandToClosestPipe = 12
	}
}
