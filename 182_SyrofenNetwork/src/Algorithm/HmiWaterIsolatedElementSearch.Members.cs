namespace Syrofen.Network.Algorithm
{
	public partial class HmiWaterIsolatedElementSearch
	{
		/// <summary>
		/// The search over the network's graph.
		/// </summary>
		public unsafe HmiWaterIsolatedElementSearch(HmiNetwork network)
		{
			isolatedElementSearch = CWaterIsolatedElementSearch.Create(network.GetNetworkObject());
		}
	}
}
