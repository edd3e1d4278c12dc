/*
 * Base for downstream searches over the native graph. Callers set StartNode, call Run, and then
 * read DownstreamNodes and DownstreamPipes. The constructor creates both collections empty, and
 * the getters return them by reference. Subclasses supply IsNodeAtEndOfNetwork.
 */
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Summary description for HmiDownstreamSearchBase.
	/// </summary>
	public abstract partial class HmiDownstreamSearchBase: IDownstreamSearch
	{
		///
		/// Constructor, open connectivity object etc.
		///
		unsafe public HmiDownstreamSearchBase(HmiNetwork network)
		{
			// Reads the first pointer stored in the unmanaged network object as the graph. The
			// network must not be released, because afterwards GetNetworkObject returns null and
			// this dereferences it.
			g = *(CHmiGraph **)network.GetNetworkObject();
			
			downstreamNodes = new HmIDCollection();
			downstreamPipes = new HmIDCollection();
		}

		virtual public int	StartNode
		{
			set
			{
				startId = value;
			}
		}
		
		/// <summary>
		/// Forwards to the bool overload with true.
		/// </summary>
		virtual public void	Run()
		{
			Run(true);
		}
		
		virtual public	HmIDCollection	DownstreamNodes
		{
			get
			{
				return downstreamNodes;
			}
		}
		    
		virtual public HmIDCollection DownstreamPipes
		{
			get
			{
				return downstreamPipes;
			}
		}

		abstract protected bool		IsNodeAtEndOfNetwork(int networkVertexType, int elementId);

		unsafe protected CHmiGraph	*g;
		protected int				startId;
		
		protected HmIDCollection	downstreamNodes;
		protected HmIDCollection	downstreamPipes;

		protected bool				areThereMultipleOutfalls;

	}
}
