/*
 * Base for upstream searches. The constructor keeps the network, takes its native graph and
 * creates empty node and pipe result collections. StartNode records the start id, and Run()
 * forwards to Run(true).
 */
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Summary description for HmiUpstreamSearchBase.
	/// </summary>
	abstract public partial class HmiUpstreamSearchBase : IUpstreamSearch
	{
		protected HmiNetwork hmiNetwork;		
		unsafe protected CHmiGraph *nativeGraph;		
		protected int startId;		
		protected HmIDCollection upstreamNodes;		
		protected HmIDCollection upstreamPipes;		
		protected bool areThereMultipleOutfalls;		

		/// <summary>
		/// Factory hook through which each subclass returns its own kind of downstream search.
		/// </summary>
		abstract protected HmiDownstreamSearchBase NewDownstreamSearch( HmiNetwork network);		
		unsafe public HmiUpstreamSearchBase(HmiNetwork network)
		{     
			hmiNetwork = network;
			nativeGraph = network.GetNetworkObject()->Graph();
			upstreamNodes = new HmIDCollection();
			upstreamPipes = new HmIDCollection();

		}		
		virtual public int StartNode
		{
			set { startId = value; }
		}		
		virtual public void Run()
		{ 
			Run(true);      
		}		
        
		virtual public HmIDCollection UpstreamNodes 
		{
			get { return upstreamNodes; }
		}
		virtual public HmIDCollection UpstreamPipes 
		{
			get { return upstreamPipes; }
		}

	}
}
