using System;
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Perform a Downstream depth first search.  
	/// The network must have been previously run through Flow Results solver 
	/// before this search can take place.
	/// </summary>
	public partial class HmiFlowResultsDownstreamSearch : HmiDfsSearchBase
	{
		/// <summary>
		/// HmiFlowResultsDownstreamSearch constructor
		/// </summary>
		/// <param name="network"></param>
		public unsafe HmiFlowResultsDownstreamSearch( HmiNetwork network ) : base( network )
		{
			// The outer handler releases whatever the base constructor set up if native allocation
			// or initialization fails, so a half-built search never leaks.
			try
			{
				dfs_flowdownstream *allocated = (dfs_flowdownstream *) NativeModule.New(296);
				dfs_flowdownstream *search;
				// If Init throws, the raw block is not yet owned by dfsSearch, so it must be freed
				// here before rethrowing.
				try
				{
					// A null allocation leaves the search pointer null rather than calling Init on
					// it.
					search = allocated != null ? dfs_flowdownstream.Init(allocated) : null;
				}
				catch
				{
					NativeModule.Delete(allocated);
					throw;
				}
				// The downstream object is stored through the common dfs pointer that the base
				// class uses for searching and release.
				dfsSearch = (GraphAlgorithms.dfs *) search;
			}
			catch
			{
				ReleaseDfsSearch();
				throw;
			}
		}

		/// <summary>
		/// Retrieve downstream nodes based on search start point.
		/// </summary>
		public HmIDCollection DownstreamNodes{ get{ return GetSearchedNodes(); } }
		
		/// <summary>
		/// Retrieve downstream pipes based on search start point.
		/// </summary>
		public HmIDCollection DownstreamPipes{ get{ return GetSearchedPipes(); } }

		/// <summary>
		/// Release the search and suppress its finalization.
		/// </summary>
		public void ReleaseDownstreamSearch()
		{
			// Suppress first so the finalizer cannot run a second time after this explicit
			// release.
			GC.SuppressFinalize(this);
			RunFinalizer();
		}
	}

	/// <summary>
	/// Perform an Upstream depth first search.  
	/// The network must have been previously run through Flow Results solver 
	/// before this search can take place.
	/// </summary>
	public partial class HmiFlowResultsUpstreamSearch : HmiDfsSearchBase
	{
		/// <summary>
		/// HmiFlowResultsUpstreamSearch constructor
		/// </summary>
		/// <param name="network"></param>
		public unsafe HmiFlowResultsUpstreamSearch( HmiNetwork network ) : base( network )
		{
			try
			{
				// Same pattern as the downstream constructor: the inner handler frees the raw
				// block, the outer one releases base state.
				dfs_flowupstream *allocated = (dfs_flowupstream *) NativeModule.New(296);
				dfs_flowupstream *search;
				try
				{
					search = allocated != null ? dfs_flowupstream.Init(allocated) : null;
				}
				catch
				{
					NativeModule.Delete(allocated);
					throw;
				}
				// Stored as the common dfs pointer; the upstream or downstream behaviour comes
				// only from the native type created here.
				dfsSearch = (GraphAlgorithms.dfs *) search;
			}
			catch
			{
				ReleaseDfsSearch();
				throw;
			}
		}

		/// <summary>
		/// Retrieve upstream nodes based on search start point.
		/// </summary>
		public HmIDCollection UpstreamNodes{ get{ return GetSearchedNodes(); } }

		/// <summary>
		/// Retrieve upstream pipes based on search start point.
		/// </summary>
		public HmIDCollection UpstreamPipes{ get{ return GetSearchedPipes(); } }

		/// <summary>
		/// Release the search and suppress its finalization.
		/// </summary>
		public void ReleaseUpstreamSearch()
		{
			GC.SuppressFinalize(this);
			RunFinalizer();
		}
	}
}
