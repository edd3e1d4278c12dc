using System;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Perform a Path to nearest element of type search.  
	/// </summary>
	public partial class HmiPathToNearestElementOfTypeSearch
	{
		/// <summary>
		/// Default HmiPathToNearestElementOfTypeSearch constructor
		/// </summary>
		/// <param name="network"></param>
		public unsafe HmiPathToNearestElementOfTypeSearch( HmiNetwork network )
		{
			// The first field of the native network object is read as the graph pointer, so this
			// depends on that layout.
			CHmiUnmanagedNetwork *unmanagedNetwork =  network.GetNetworkObject();
			graph = *( (CHmiGraph**) unmanagedNetwork);

			// Virtual call from the base constructor: derived overrides run before their own
			// constructor bodies, so they must not rely on derived state.
			GetPathToNearestElementOfTypeSearchObject(network);
		}

		/// <summary>
		/// Set the node type of the path to nearest element.
		/// </summary>
		public unsafe int SearchNodeType{ set{ CPathToNearestElementOfTypeSearch.SetSearchNodeType( pathToElementSearch, value );} }
		
		/// <summary>
		///  Indicate whether a path has been found.
		/// </summary>
		public unsafe bool PathFound { [return: MarshalAs(UnmanagedType.U1)] get{ return CPathToNearestElementOfTypeSearch.IsPathFound( pathToElementSearch );} }

		/// <summary>
		/// Run the path to nearest element of type search
		/// </summary>
		public unsafe void Run(){ CPathToNearestElementOfTypeSearch.Run( pathToElementSearch ); }

		/// <summary>
		/// Get Vertices in calculated path.
		/// </summary>
		/// <returns>List of node ids</returns>
		public unsafe HmIDCollection GetVertexesInPath()
		{
			// The native id list is converted into a new managed collection on each call.
			return Utility.ConvertIdListToIDCollection( CPathToNearestElementOfTypeSearch.GetVertexesInPath( pathToElementSearch ) );
		}

		/// <summary>
		/// Get Edges in calculated path.
		/// </summary>
		/// <returns></returns>
		public unsafe HmIDCollection GetEdgesInPath()
		{
			return Utility.ConvertIdListToIDCollection( CPathToNearestElementOfTypeSearch.GetEdgesInPath( pathToElementSearch ) );
		}

		/// <summary>
		/// Map to proper path to nearest element of type search object.  Upstream or Downstream.
		/// </summary>
		/// <param name="network"></param>
		public virtual unsafe void GetPathToNearestElementOfTypeSearchObject(HmiNetwork network)
		{
			// Base version builds the undirected-type search; the derived classes replace it with
			// upstream or downstream versions.
			CPathToNearestElementOfTypeSearch *allocated = (CPathToNearestElementOfTypeSearch *) NativeModule.New(184);
			try
			{
				// A null allocation leaves pathToElementSearch null; Init is skipped.
				pathToElementSearch = allocated != null ? CPathToNearestElementOfTypeSearch.Init( allocated, network.GetNetworkObject() ) : null;
			}
			catch
			{
				NativeModule.Delete(allocated);
				throw;
			}
		}
		
		/// <summary>
		/// A protected member to hold the path to nearest element search pointer object.
		/// </summary>
		protected unsafe CPathToNearestElementOfTypeSearch *pathToElementSearch;

		/// <summary>
		/// A protected member to hold the graph pointer object.
		/// </summary>
		protected unsafe CHmiGraph *graph;

		/// <summary>
		/// Release the search and suppress its finalization.
		/// </summary>
		public void ReleaseNativePathSearch()
		{
			GC.SuppressFinalize(this);
			RunFinalizer();
		}
	}

	/// <summary>
	/// Derived Path to nearest element of type search.  Downstream search.  
	/// </summary>
	public partial class HmiPathToNearestDownstreamElementOfTypeSearch : HmiPathToNearestElementOfTypeSearch
	{
		/// <summary>
		/// HmiPathToNearestDownstreamElementOfTypeSearch constructor.
		/// </summary>
		/// <param name="network"></param>
		public HmiPathToNearestDownstreamElementOfTypeSearch( HmiNetwork network) : base(network) {}
		
		/// <summary>
		/// Map to proper path to nearest element of type search object.  Downstream search.
		/// </summary>
		/// <param name="network"></param>
		public override unsafe void GetPathToNearestElementOfTypeSearchObject(HmiNetwork network)
		{
			CPathToNearestDownstreamElementOfTypeSearch *allocated = (CPathToNearestDownstreamElementOfTypeSearch *) NativeModule.New(184);
			CPathToNearestDownstreamElementOfTypeSearch *search;
			try
			{
				search = allocated != null ? CPathToNearestDownstreamElementOfTypeSearch.Init( allocated, network.GetNetworkObject() ) : null;
			}
			catch
			{
				NativeModule.Delete(allocated);
				throw;
			}

			// Stored through the base pointer so Run, PathFound and the path getters work
			// unchanged.
			pathToElementSearch = (CPathToNearestElementOfTypeSearch *) search;
		}

		/// <summary>
		/// Release the search and suppress its finalization.
		/// </summary>
		public void ReleaseNativeDownstreamPathSearch()
		{
			GC.SuppressFinalize(this);
			RunFinalizer();
		}
	}

	/// <summary>
	/// Derived Path to nearest element of type search.  Upstream search.  
	/// </summary>
	public partial class HmiPathToNearestUpstreamElementOfTypeSearch : HmiPathToNearestElementOfTypeSearch
	{
		/// <summary>
		/// HmiPathToNearestUpstreamElementOfTypeSearch constructor.
		/// </summary>
		/// <param name="network"></param>
		public HmiPathToNearestUpstreamElementOfTypeSearch( HmiNetwork network) : base(network) {}

		/// <summary>
		/// Map to proper path to nearest element of type search object.  Upstream search.
		/// </summary>
		/// <param name="network"></param>
		public override unsafe void GetPathToNearestElementOfTypeSearchObject(HmiNetwork network)
		{
			CPathToNearestUpstreamElementOfTypeSearch *allocated = (CPathToNearestUpstreamElementOfTypeSearch *) NativeModule.New(184);
			CPathToNearestUpstreamElementOfTypeSearch *search;
			try
			{
				search = allocated != null ? CPathToNearestUpstreamElementOfTypeSearch.Init( allocated, network.GetNetworkObject() ) : null;
			}
			catch
			{
				NativeModule.Delete(allocated);
				throw;
			}

			// Stored through the base pointer so the inherited members drive the upstream search.
			pathToElementSearch = (CPathToNearestElementOfTypeSearch *) search;
		}

		/// <summary>
		/// Release the search and suppress its finalization.
		/// </summary>
		public void ReleaseNativeUpstreamPathSearch()
		{
			GC.SuppressFinalize(this);
			RunFinalizer();
		}
	}
}
