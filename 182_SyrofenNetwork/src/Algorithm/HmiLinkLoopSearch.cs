using System;
using System.Runtime.InteropServices;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Perform a LinkLoopSearch to identify a pipe with no other alternative link.  
	/// In other words, given a pipe, the link will report true if there are no alternatives.
	/// </summary>
	public partial class HmiLinkLoopSearch
	{
		/// <summary>
		/// HmiLinkLoopSearch constructor
		/// </summary>
		/// <param name="network"></param>
		public unsafe HmiLinkLoopSearch( HmiNetwork network )
		{
			// The native block is allocated before Init, so an exception from Init must free it
			// here.
			CLinkLoopSearch *allocated = (CLinkLoopSearch *) NativeModule.New(16);
			try
			{
				loopSearch = allocated != null ? CLinkLoopSearch.Init(allocated, network.GetNetworkObject()) : null;
			}
			catch
			{
				NativeModule.Delete(allocated);
				throw;
			}
		}

		/// <summary>
		/// Null when the native allocation returned null; every query passes it through unchanged.
		/// </summary>
		private unsafe CLinkLoopSearch *loopSearch;

		/// <summary>
		/// Identify if one pipe has no link.  
		/// </summary>
		/// <param name="edgeId"></param>
		/// <param name="maxDepth"></param>
		/// <returns>True if the pipe has no link.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsEdgeDisconnecting(int edgeId, int maxDepth) 
		{
			// maxDepth bounds how far the native search looks for an alternative route.
			return CLinkLoopSearch.IsEdgeDisconnecting(loopSearch, edgeId, maxDepth);
		}

		/// <summary>
		/// Identify if one pipe has no link.  
		/// </summary>
		/// <param name="edgeId"></param>
		/// <returns>True if the pipe has no link.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsEdgeDisconnecting(int edgeId) 
		{
			return CLinkLoopSearch.IsEdgeDisconnecting(loopSearch, edgeId);
		}

		/// <summary>
		/// Release the search and suppress its finalization.
		/// </summary>
		public void ReleaseNativeLinkLoopSearch()
		{
			GC.SuppressFinalize(this);
			RunFinalizer();
		}
	}
}
