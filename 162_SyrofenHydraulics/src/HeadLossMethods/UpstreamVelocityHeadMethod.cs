namespace Syrofen.Hydraulics.HeadLossMethods
{
	///<summary>
	///Enumeration used for setting the Upstream Velocity Head for the HEC22 calculations.
	///</summary>
    public enum UpstreamVelocityHeadMethod
    {
		///<summary>
		///When selected, the Velocity Head is set to the larger of Q/A and user input Velocity Head.
		///</summary>
		MaximumQV = 0,
		///<summary>
		///When selected, the Velocity Head is the Q/A head, and the bend angle is maximized.
		///</summary>
		MinimumBendAngle = 1,
		///<summary>
		///When selected, the Velocity Head is the user inputted Velocity Head.
		///</summary>
		MaximumVelocityHead = 2,
		// The smallest and average upstream pipe choices of 103's calculation options reader.
		MinimumVelocityHead = 103001, AverageVelocityHead = 103002,
		// The upstream pipe choices of 100's calculation option reader.
		MostSignificantVelocity = 100101, RoutingMethod = 100102, RoutingMethodIgnoreOppositePipeFlow = 100103
    }
}
