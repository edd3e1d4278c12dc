using Syrofen.Support.Support;

using static NativeMethods;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Summary description for HmiZendadexShortestDirectedPathSearch.
	/// </summary>
	public class HmiZendadexShortestDirectedPathSearch : HmiDijkstraSearch, IShortestDirectedPathSearch
	{
		///
		/// Constructor
		///
		unsafe public HmiZendadexShortestDirectedPathSearch(HmiNetwork network) : 
			base(network)
		{
			// 496 bytes must match the native search object's size. A failed constructor frees the
			// block and rethrows.
			dijkstra_zendadexlandavioed * memory = (dijkstra_zendadexlandavioed *)@new(496UL);
			try
			{
				this.dijkstraDirected = (memory != null) ?
					dijkstra_zendadexlandavioed_Construct(memory, network.GetNetworkObject()) : null;
			}
			catch
			{
				delete(memory);
				throw;
			}
			// Registers the object with the base class as a CDijkstraSearch, so the base Run and
			// path queries use this search.
			SetDijkstraSearchObject((CDijkstraSearch *)this.dijkstraDirected);	
		}

		unsafe public override bool PathFound()
		{
			// Casts to the parent flow-directed type. This works only if the Zendadex search
			// derives from it in native code.
			return dijkstra_landavioed_PathFound((dijkstra_landavioed *)this.dijkstraDirected);
		}
		/// <summary>
		/// Never freed in the code here.
		/// </summary>
		unsafe private dijkstra_zendadexlandavioed * dijkstraDirected;
		
	}
}
