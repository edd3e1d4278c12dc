namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	/// <summary>
	/// The gravity-node results of the gradually-varied-flow solver's hydrograph cache.
	/// </summary>
	public class SewerNodeResults
	{
		/// <summary>
		/// Positions of a gravity node's record at one time step, in the order the subnetwork
		/// results writer writes them: diverted-out flow, system (upstream) flow, fixed (user)
		/// flow, inflow, total inflow and net inflow.
		/// </summary>
		public enum Results
		{
			iRes_DiversionFlow,
			iRes_UpstreamInflow,
			iRes_UserInflow,
			iRes_TotalFlow,
			iRes_DiversionFlowIn,
			iRes_WW
		}
	}
}
