/*
 * A downstream search whose end-of-network test counts tank and reservoir vertex types as ends.
 */
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Summary description for HmiZendadexDownstreamSearch.
	/// </summary>
	public class HmiZendadexDownstreamSearch : HmiDownstreamSearchBase
	{
		unsafe public HmiZendadexDownstreamSearch(HmiNetwork network) : base(network)
		{
		}

		protected override bool IsNodeAtEndOfNetwork(int networkVertexType, int elementId)
		{
			// Only the vertex type decides, and elementId is ignored. Any other type, including an
			// unknown value, returns false.
			switch (networkVertexType)
			{
				case ((int)CZendadexGraphConstants.HMGRA_ZENDADEX_TANK):
				case ((int)CZendadexGraphConstants.HMGRA_ZENDADEX_RESERVOIR):
					return true;

				default:
					return false;
			}
		}
	}
}
