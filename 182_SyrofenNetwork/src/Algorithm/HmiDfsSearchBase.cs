/*
 * Holds the native graph pointer, taken at construction from the network's unmanaged object, and a
 * memory-error flag that starts false.
 */
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Summary description for HmiDfsSearchBase.
	/// </summary>
	public partial class HmiDfsSearchBase
	{
		unsafe protected GraphAlgorithms.dfs *	dfsSearch;
		unsafe protected CHmiGraph * g;
		protected bool	hasMemoryDataError;
		unsafe public HmiDfsSearchBase(HmiNetwork network)
		{
			this.g = *((CHmiGraph **)network.GetNetworkObject());
			this.hasMemoryDataError = false;

		}
	}
}
