using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;

using static NativeMethods;

namespace Syrofen.Network
{
	/// <summary>
	/// top class of hemgra network
	/// class defines all the management methods for network
	/// </summary>
	public partial class HmiNetwork : INetwork, IConnectivity
	{
		/// <summary>
		/// Also read by the search classes, which take its first pointer-sized field as the graph
		/// pointer.
		/// </summary>
		unsafe private protected CHmiUnmanagedNetwork * network;
			
		///
		/// Constructor
		///
		unsafe public HmiNetwork()
		{
			CHmiUnmanagedNetwork * memory = (CHmiUnmanagedNetwork *)@new(64UL);
			try
			{
				this.network = (memory != null) ? CHmiUnmanagedNetwork_Construct(memory) : null;
			}
			catch
			{
				delete(memory);
				throw;
			}
		}
			
		///
		/// release all native-C++ objects associated with managed Network object	before the actual managed object is destroyed.
		/// 
		unsafe public void ReleaseNetworkObjects()
		{
			// The destructor runs first and the memory is freed second, the reverse of
			// construction order.
			CHmiUnmanagedNetwork * temp;
			temp = this.network;
			if (temp != null)
			{
				CHmiUnmanagedNetwork_Destruct(temp);
				delete(temp);
				// Clearing the pointer makes a second call a no-op instead of a double free.
				this.network = null;
			}	
		}
		
		///
		/// Add an edge to network
		///
		public virtual unsafe void AddEdge(int edgeId, int startVertexId,
			int stopVertexId, short type, [MarshalAs(UnmanagedType.U1)]bool isActive)
		{
			CHmiUnmanagedNetwork_AddEdge(this.network, edgeId, startVertexId, 
				stopVertexId, type, isActive);
		}

		///
		/// Add an edge to network with default active status
		///
		public virtual unsafe void AddEdge(int edgeId, int startVertexId,
			int stopVertexId, short type)
		{
			CHmiUnmanagedNetwork_AddEdge(this.network, edgeId, startVertexId, 
				stopVertexId, type, true);
		}

		///
		/// Delete a vertex from the network
		///
		public virtual unsafe void DeleteVertex(int vertexId)
		{
			CHmiUnmanagedNetwork_DeleteVertex(this.network, vertexId);
		}
	
		///
		/// Delete an edge from the network
		///
		public virtual unsafe void DeleteEdge(int edgeId)
		{
			CHmiUnmanagedNetwork_DeleteEdge(this.network, edgeId);
		}
			
		/// Activate a vertex
		///
		public virtual unsafe void ActivateVertex(int vertexId)
		{
			CHmiUnmanagedNetwork_ActivateVertex(this.network, vertexId);
		}
			
		///
		/// Activate an edge
		///
		public virtual unsafe void ActivateEdge(int edgeId)
		{
			CHmiUnmanagedNetwork_ActivateEdge(this.network, edgeId);
		}
			
		///
		/// Deactivate a vertex
		///
		public virtual unsafe void DeactivateVertex(int vertexId)
		{
			CHmiUnmanagedNetwork_DeactivateVertex(this.network, vertexId);
		}
			
		///
		/// Deactivate an edge
		///
		public virtual unsafe void DeactivateEdge(int edgeId)
		{
			CHmiUnmanagedNetwork_DeactivateEdge(this.network, edgeId);
		}
			
		///
		/// Set the type of a vertex
		///
		public virtual unsafe void SetVertexType(int vertexId, short type)
		{
			CHmiUnmanagedNetwork_SetVertexType(this.network, vertexId, type);
		}
			
		///
		/// Set the type of an edge
		///
		public virtual unsafe void SetEdgeType(int edgeId, short type)
		{
			CHmiUnmanagedNetwork_SetEdgeType(this.network, edgeId, type);
		}
			
		///
		/// reverse the direction of an edge
		///
		public virtual unsafe void ReverseEdge(int edgeId)
		{
			CHmiUnmanagedNetwork_ReverseEdge(this.network, edgeId);
		}
			
		///
		/// Hide a vertex
		///
		public unsafe void HideVertex(int vertexId)
		{
			CHmiUnmanagedNetwork_HideVertex(this.network, vertexId);
		}
			
		/// 
		/// Hide an edge
		///
		public unsafe void HideEdge(int edgeId)
		{
			CHmiUnmanagedNetwork_HideEdge(this.network, edgeId);
		}
			
		/// 
		/// restore a vertex
		///
		public unsafe void RestoreVertex(int vertexId)
		{
			CHmiUnmanagedNetwork_RestoreVertex(this.network, vertexId);
		}
			
		///
		/// restore an edge
		///
		public unsafe void RestoreEdge(int edgeId)
		{
			CHmiUnmanagedNetwork_RestoreEdge(this.network, edgeId);
		}
			
		///
		/// Get ID of Start Vertex for an Edge
		///
		public virtual unsafe int GetEdgeStartId(int edgeId)
		{
			return CHmiUnmanagedNetwork_GetEdgeStartId(this.network, edgeId);
		}
			
		///
		/// Get ID of Stop Vertex for an Edge
		///
		public virtual unsafe int GetEdgeStopId(int edgeId)
		{
			return CHmiUnmanagedNetwork_GetEdgeStopId(this.network, edgeId);
		}
			
		///
		/// get all in-coming edge IDs of a vertex
		///
		public virtual unsafe HmIDCollection GetInEdgesOfVertex(int vertexId)
		{
			CIdList * idcList = CHmiUnmanagedNetwork_GetInEdgesOfVertex(this.network, 
				vertexId);
			return ConvertIdListToIDCollection(idcList);
		}
			
		///
		/// get all out-going edge IDs of a vertex
		///
		public virtual unsafe HmIDCollection GetOutEdgesOfVertex(int vertexId)
		{
			CIdList *	idcList = CHmiUnmanagedNetwork_GetOutEdgesOfVertex(this.network,
				vertexId);
			return ConvertIdListToIDCollection(idcList);
		}
			
		///
		/// get all in-coming and out-going edge IDs of a vertex
		///
		public virtual unsafe HmIDCollection GetAllEdgesOfVertex(int vertexId)
		{
			CIdList * idcList = CHmiUnmanagedNetwork_GetAllEdgesOfVertex(this.network, 
				vertexId);
			return ConvertIdListToIDCollection(idcList);
		}
			
		///
		/// get number of all in-coming edges
		///
		public virtual unsafe int GetEdgeInCountOfVertex(int vertexId)
		{
			return CHmiUnmanagedNetwork_GetEdgeInCountOfVertex(this.network, vertexId);
		}
			
		///
		/// get number of all out-going edges
		///
		public virtual unsafe int GetEdgeOutCountOfVertex(int vertexId)
		{
			return CHmiUnmanagedNetwork_GetEdgeOutCountOfVertex(this.network, vertexId);
		}
			
		///
		/// get number of all edges
		///
		public virtual unsafe int GetAllEdgeCountOfVertex(int vertexId)
		{
			return CHmiUnmanagedNetwork_GetAllEdgeCountOfVertex(this.network, vertexId);
		}
			
		/// 
		/// return the list of all vertex IDs
		///
		public virtual unsafe HmIDCollection AllVertexIds
		{		
			get
			{
				CIdList* idcList = CHmiUnmanagedNetwork_GetAllVertexIds(this.network);
				return ConvertIdListToIDCollection(idcList);
			}
		}
				
		///
		/// return the list of all edge IDs
		///
		public virtual unsafe HmIDCollection AllEdgeIds
		{
			get
			{
				CIdList* idcList = CHmiUnmanagedNetwork_GetAllEdgeIds(this.network);
				return ConvertIdListToIDCollection(idcList);
	
			}
		}
			
		///
		/// get number of vertices
		///
		public virtual unsafe int NumberOfVertexes
		{		
			get
			{
				return CHmiUnmanagedNetwork_GetNumberOfVertexes(this.network);
			}
		}
			
		///
		/// get number of edges
		///
		public virtual unsafe int NumberOfEdges
		{		
			get
			{
				return CHmiUnmanagedNetwork_GetNumberOfEdges(this.network);
			}
		}
			
		///
		/// directed methods
		///
		public virtual int GetAllVertexesOfType(short type)
		{
			return 0;
		}
			
		///
		/// directed methods
		///
		public virtual int GetAllEdgesOfType(short type)
		{
			return 0;
		}
		
		/// 
		/// get dead end vertex IDs
		///
		public virtual unsafe HmIDCollection GetDeadEndNodes()
		{
			return ConvertIdListToIDCollection(CHmiUnmanagedNetwork_GetDeadEndNodes(this.network));
		}
			
		///
		/// get orphan vertex IDs
		/// 
		public virtual unsafe HmIDCollection GetOrphanedNodes()
		{	
			return ConvertIdListToIDCollection(CHmiUnmanagedNetwork_GetOrphanedNodes(this.network));
		}
			
		///
		/// get IDs of links with duplicate
		///
		public virtual unsafe HmIDCollection GetDuplicateLinks()
		{	
			return ConvertIdListToIDCollection(CHmiUnmanagedNetwork_GetDuplicateLinks(this.network));
		}
			
		///
		/// get IDs of links with missing nodes
		///
		public virtual unsafe HmIDCollection GetLinksMissingNodes()
		{	
			return ConvertIdListToIDCollection(CHmiUnmanagedNetwork_GetLinksMissingNodes(this.network));
		}
			
		///
		/// print network
		///
		public unsafe void PrintNetwork(int index)
		{
			CHmiUnmanagedNetwork_PrintNetwork(this.network, index);
		}
			
		///
		/// get VertexData Object
		///
		public virtual unsafe IDirectedVertexData GetVertexData(int vertexId)
		{
			return (new HmiVertexData((CVertexData *)CHmiUnmanagedNetwork_GetVertexData(this.network, vertexId)));
		}
			
		///
		/// set VertexData Object
		///
		public virtual unsafe void SetVertexData(int vertexId, IDirectedVertexData vertexData)
		{
			CHmiUnmanagedNetwork_SetVertexData(this.network, vertexId, ((HmiVertexData)vertexData).GetDataObject());
		}
			
		///
		/// extensions
		///
		unsafe private HmIDCollection ConvertIdListToIDCollection(CIdList* ids)
		{	
			HmIDCollection collection = new HmIDCollection();
			int	count;
			// A null list counts as empty, so the native call only sees a valid pointer.
			count = (ids != null) ? CIdList_GetCount(ids) : 0;
			for (int i=0; i < count; i++)
			{
				collection.Add(CIdList_GetId(ids, i));
			}
				
			if (ids != null)
			{
				// The list is emptied before deletion, which runs its cleanup before the memory
				// goes.
				CIdList_ResetList(ids);
				delete(ids);
			}
			return collection;
		}
			
		/// <summary>
		/// Gives searches the raw network. The pointer is null after ReleaseNetworkObjects.
		/// </summary>
		unsafe internal CHmiUnmanagedNetwork * GetNetworkObject()
		{
			return this.network;
		}
	}
}
