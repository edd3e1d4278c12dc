/*
 * Upstream search that reuses the base class's state and Run, and differs only in supplying an
 * HmiZendadexDownstreamSearch from the factory hook.
 */
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Summary description for HmiZendadexUpstreamSearch.
	/// </summary>
	public class HmiZendadexUpstreamSearch :HmiUpstreamSearchBase
	{				
		public HmiZendadexUpstreamSearch(HmiNetwork network):base(network)
		{
			
		}

		// Abstract methods
		protected override HmiDownstreamSearchBase NewDownstreamSearch(HmiNetwork network)
		{
			return new HmiZendadexDownstreamSearch(network);
		}
		
	}
}
