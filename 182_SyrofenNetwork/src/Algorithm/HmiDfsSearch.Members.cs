namespace Syrofen.Network.Algorithm
{
	public partial class HmiDfsSearch
	{
		/// <summary>
		/// A depth first search over the network, directions ignored.
		/// </summary>
		unsafe public HmiDfsSearch(HmiNetwork network)
		{
			dfsSearch = CDfsSearch.Create(network.GetNetworkObject());
		}

		/// <summary>
		/// true goes on from every vertex not reached from the start, so the whole graph is
		/// searched.
		/// </summary>
		unsafe public bool ScanWholeGraph
		{
			set { dfsSearch->ScanWholeGraph = value; }
		}
	}
}
