using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	public partial class HmiDfsSearchBase
	{
		/// <summary>
		/// The node the trace starts from.
		/// </summary>
		public unsafe int StartNode
		{
			set { dfsSearch->Target.StartVertex = value; }
		}

		/// <summary>
		/// Runs the trace over the network's graph.
		/// </summary>
		public unsafe void Run()
		{
			dfsSearch->Target.Run(CHmiGraph.Of(g));
		}

		/// <summary>
		/// The nodes reached by the last run, the start node first.
		/// </summary>
		protected unsafe HmIDCollection GetSearchedNodes()
		{
			return Utility.ConvertIdListToIDCollection(CIdList.New(dfsSearch->Target.Vertexes));
		}

		/// <summary>
		/// The pipes passed by the last run.
		/// </summary>
		protected unsafe HmIDCollection GetSearchedPipes()
		{
			return Utility.ConvertIdListToIDCollection(CIdList.New(dfsSearch->Target.Edges));
		}

		/// <summary>
		/// Frees the native search; a second call does nothing.
		/// </summary>
		protected unsafe void ReleaseDfsSearch()
		{
			if (dfsSearch != null)
			{
				Syrofen.Network.Native.NativeData.Destroy(dfsSearch);
				dfsSearch = null;
			}
		}

		protected void RunFinalizer()
		{
			ReleaseDfsSearch();
		}
	}
}
