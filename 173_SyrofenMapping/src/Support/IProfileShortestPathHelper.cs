using System;

using Syrofen.Support.Support;
using Haframework = Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Domain;


namespace Syrofen.Mapping.Support
{
	public interface IProfileShortestPathHelper
	{
		/// <summary>
		/// Returns the elements on the shortest path through the given end nodes.
		/// </summary>
		HmIDCollection RunShortestPathQuery(Int32[] endNodeIds);

        /// <summary>
        /// These change which links and nodes are active before the network is built for the next
        /// search.
        /// </summary>
        void ActivateNetworkLinks(HmIDCollection linkIds);
        
        void DeactivateNetworkLinks(HmIDCollection linkIds);
        
        void DeactivateNetworkNodes(HmIDCollection nodeIds);
        
        //this is needed in case you plan on changing the active status of the network elements, and need to get the total length back
        //from the function. since it is required to do it that way with deactivate/reactivate in order to build the network accurately.
		void RunShortestPathQuery(int[] endNodeIds, out HmIDCollection linkIds, out HmIDCollection nodeIds, out double totalLength);
	}
}
