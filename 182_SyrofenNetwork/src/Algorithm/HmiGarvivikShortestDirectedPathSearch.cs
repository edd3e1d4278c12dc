using System;
using System.Runtime.InteropServices;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Summary description for HmiGarvivikShortestDirectedPathSearch.
	/// </summary>
	public partial class HmiGarvivikShortestDirectedPathSearch : HmiDijkstraSearch, IShortestDirectedPathSearch
	{
		/// <summary>
		/// HmiGarvivikShortestDirectedPathSearch constructor
		/// </summary>
		/// <param name="network"></param>
		public unsafe HmiGarvivikShortestDirectedPathSearch( HmiNetwork network ) : base ( network )
		{
			try
			{
				// Inner handler frees the raw block if Init throws; outer handler releases what
				// the base constructor set up.
				dijkstra_garviviklandavioed *allocated = (dijkstra_garviviklandavioed *) NativeModule.New(496);
				try
				{
					// Least cost directed path search initialize needs the network graph object.
					dijkstraDirected = allocated != null ? dijkstra_garviviklandavioed.Init( allocated, network.GetNetworkObject() ) : null;
				}
				catch
				{
					NativeModule.Delete(allocated);
					throw;
				}

				// The base class drives the search through this generic pointer, so it must be set
				// before any run.
				SetDijkstraSearchObject( (CDijkstraSearch*) dijkstraDirected );
			}
			catch
			{
				ReleaseDijkstraSearch();
				throw;
			}
		}

		private unsafe dijkstra_garviviklandavioed *dijkstraDirected;

		/// <summary>
		/// PathFound
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool PathFound()
		{
			// The derived object is queried through the flow-directed base function, which relies
			// on it sharing that layout.
			return dijkstra_landavioed.PathFound((dijkstra_landavioed *) dijkstraDirected);
		}

		/// <summary>
		/// Release the search and suppress its finalization.
		/// </summary>
		public void ReleaseNativeDijkstraSearch()
		{
			GC.SuppressFinalize(this);
			RunFinalizer();
		}
	}
}
