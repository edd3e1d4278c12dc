using System.Runtime.InteropServices;

using Syrofen.Support.Support;

using static NativeMethods;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Base class for all Dijkstra Search Methods
	/// </summary>
	public partial class HmiDijkstraSearch : HmiSearchBase
	{
		/// <summary>
		/// Left unset by this class; subclasses assign it through SetDijkstraSearchObject.
		/// </summary>
		unsafe private CDijkstraSearch * dijkstraSearch;

		///
		/// Method to search shortest path
		///
		unsafe public virtual void Run([MarshalAs(UnmanagedType.U1)]bool runDirectedSearch)
		{
			// The native run gets runDirectedSearch as given.
			CDijkstraSearch_Run((GraphAlgorithms.dijkstra *)this.dijkstraSearch, runDirectedSearch);

			// Post-processing must follow the run, because the path queries read its results.
			CDijkstraSearch_PostProcessing(this.dijkstraSearch);
		}
			
		///
		/// Method to check Search data
		///
		unsafe public virtual	bool	CheckData()
		{
			return CDijkstraSearch_CheckData(this.dijkstraSearch);
		}
			
		///
		/// Method to get list of Vertexes in path
		///
		unsafe public virtual	HmIDCollection	GetVertexesInPath()
		{
			// The copy frees the native list, so each call asks the native search for a fresh one.
			return Utility.ConvertIdListToIDCollection(CDijkstraSearch_GetVertexesInPath(
				this.dijkstraSearch));
		}
			
		///
		/// get list of edges in path
		///
		unsafe public virtual	HmIDCollection GetEdgesInPath(bool removeNonDomainEdges)
		{
			return Utility.ConvertIdListToIDCollection(CDijkstraSearch_GetEdgesInPath(
				this.dijkstraSearch, removeNonDomainEdges));
		}

		/// <summary>
		/// Gets the edges in the current (found) path.
		/// Default behavior is to remove non-domain edges.
		/// Remark: This method only works if the network type supports the concept of
		/// domain.
		/// </summary>
		/// <returns>Edges in the found path.</returns>
		public virtual HmIDCollection GetEdgesInPath()
		{
			// Defaults to true, which drops non-domain edges.
			return GetEdgesInPath(true);
		}

	}
}
