/*
 * Flat static functions over a managed graph model, called with raw pointers.
 * CHmiUnmanagedNetwork_Construct places a block holding a handle to a new NetworkGraph in the
 * network's graph field. Every other network function reaches that graph through
 * CHmiUnmanagedNetwork.Of, so Construct must come first and Destruct last. Vertex and edge records
 * are unmanaged structs whose fields are read and written in place. List-returning functions hand
 * back new CIdList blocks, and the least-cost path functions reach their search object through the
 * block's Target.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Network.Native;

/// <summary>
/// The flat functions of the native graph library: the network, its records and id lists, and
/// the least-cost path searches.
/// </summary>
public static unsafe class NativeMethods
{
	public static void* @new(ulong size)
	{
		// The block comes back zero-filled, and a size of 0 still yields a one-byte block rather
		// than a null pointer.
		return NativeData.Allocate(size);
	}

	public static void delete(void* block)
	{
		// Frees only the block itself; NativeData.Free skips a null pointer, and a handle stored
		// in the block is not released here (NativeData.Destroy does both).
		NativeData.Free((IntPtr)block);
	}

	#region Network

	public static CHmiUnmanagedNetwork* CHmiUnmanagedNetwork_Construct(CHmiUnmanagedNetwork* network)
	{
		// The graph starts empty; later calls find it through this field, so none of them may run
		// before this one.
		network->graph = (CHmiGraph*)NativeData.Create(new NetworkGraph());
		return network;
	}

	/// <summary>
	/// Frees the graph together with the vertex and edge records handed to it.
	/// </summary>
	public static void CHmiUnmanagedNetwork_Destruct(CHmiUnmanagedNetwork* network)
	{
		// The graph is cleared while its handle is still live, and only then does Destroy free the
		// handle and the block.
		NetworkGraph graph = CHmiUnmanagedNetwork.Of(network);
		if (graph != null)
			graph.Clear();
		NativeData.Destroy(network->graph);
		// Clearing the field leaves the network with no pointer to the freed block.
		network->graph = null;
	}

	public static void CHmiUnmanagedNetwork_AddVertex(CHmiUnmanagedNetwork* network, int vertexId, short type, bool isActive)
	{
		// HmiNetwork.AddVertex forwards here, passing true for isActive when the caller gives
		// none.
		CHmiUnmanagedNetwork.Of(network).AddVertex(vertexId, type, isActive);
	}

	public static void CHmiUnmanagedNetwork_AddEdge(CHmiUnmanagedNetwork* network, int edgeId, int startVertexId, int stopVertexId, short type, bool isActive)
	{
		CHmiUnmanagedNetwork.Of(network).AddEdge(edgeId, startVertexId, stopVertexId, type, isActive);
	}

	public static void CHmiUnmanagedNetwork_DeleteVertex(CHmiUnmanagedNetwork* network, int vertexId)
	{
		CHmiUnmanagedNetwork.Of(network).DeleteVertex(vertexId);
	}

	public static void CHmiUnmanagedNetwork_DeleteEdge(CHmiUnmanagedNetwork* network, int edgeId)
	{
		CHmiUnmanagedNetwork.Of(network).DeleteEdge(edgeId);
	}

	public static void CHmiUnmanagedNetwork_ActivateVertex(CHmiUnmanagedNetwork* network, int vertexId)
	{
		GraphVertex vertex = CHmiUnmanagedNetwork.Of(network).Vertex(vertexId);
		// An id the lookup does not find gives null, and then the call does nothing; the same
		// holds for the other activate, deactivate, type, hide and restore functions.
		if (vertex != null)
			vertex.IsActive = true;
	}

	public static void CHmiUnmanagedNetwork_ActivateEdge(CHmiUnmanagedNetwork* network, int edgeId)
	{
		GraphEdge edge = CHmiUnmanagedNetwork.Of(network).Edge(edgeId);
		if (edge != null)
			edge.IsActive = true;
	}

	public static void CHmiUnmanagedNetwork_DeactivateVertex(CHmiUnmanagedNetwork* network, int vertexId)
	{
		GraphVertex vertex = CHmiUnmanagedNetwork.Of(network).Vertex(vertexId);
		if (vertex != null)
			vertex.IsActive = false;
	}

	public static void CHmiUnmanagedNetwork_DeactivateEdge(CHmiUnmanagedNetwork* network, int edgeId)
	{
		GraphEdge edge = CHmiUnmanagedNetwork.Of(network).Edge(edgeId);
		if (edge != null)
			edge.IsActive = false;
	}

	public static void CHmiUnmanagedNetwork_SetVertexType(CHmiUnmanagedNetwork* network, int vertexId, short type)
	{
		GraphVertex vertex = CHmiUnmanagedNetwork.Of(network).Vertex(vertexId);
		if (vertex != null)
			vertex.Type = type;
	}

	public static void CHmiUnmanagedNetwork_SetEdgeType(CHmiUnmanagedNetwork* network, int edgeId, short type)
	{
		GraphEdge edge = CHmiUnmanagedNetwork.Of(network).Edge(edgeId);
		if (edge != null)
			edge.Type = type;
	}

	public static void CHmiUnmanagedNetwork_ReverseEdge(CHmiUnmanagedNetwork* network, int edgeId)
	{
		CHmiUnmanagedNetwork.Of(network).ReverseEdge(edgeId);
	}

	public static void CHmiUnmanagedNetwork_HideVertex(CHmiUnmanagedNetwork* network, int vertexId)
	{
		GraphVertex vertex = CHmiUnmanagedNetwork.Of(network).Vertex(vertexId);
		// Hiding sets a flag separate from IsActive, so a hidden element keeps its active status
		// and gets it back on restore.
		if (vertex != null)
			vertex.IsHidden = true;
	}

	public static void CHmiUnmanagedNetwork_HideEdge(CHmiUnmanagedNetwork* network, int edgeId)
	{
		GraphEdge edge = CHmiUnmanagedNetwork.Of(network).Edge(edgeId);
		if (edge != null)
			edge.IsHidden = true;
	}

	public static void CHmiUnmanagedNetwork_RestoreVertex(CHmiUnmanagedNetwork* network, int vertexId)
	{
		GraphVertex vertex = CHmiUnmanagedNetwork.Of(network).Vertex(vertexId);
		if (vertex != null)
			vertex.IsHidden = false;
	}

	public static void CHmiUnmanagedNetwork_RestoreEdge(CHmiUnmanagedNetwork* network, int edgeId)
	{
		GraphEdge edge = CHmiUnmanagedNetwork.Of(network).Edge(edgeId);
		if (edge != null)
			edge.IsHidden = false;
	}

	/// <summary>
	/// 0 for an edge that is not in the graph.
	/// </summary>
	public static int CHmiUnmanagedNetwork_GetEdgeStartId(CHmiUnmanagedNetwork* network, int edgeId)
	{
		// The lookup is VisibleEdge rather than Edge, so 0 also comes back whenever that lookup
		// gives null, not only for an unknown id.
		GraphEdge edge = CHmiUnmanagedNetwork.Of(network).VisibleEdge(edgeId);
		return edge == null ? 0 : edge.Start;
	}

	public static int CHmiUnmanagedNetwork_GetEdgeStopId(CHmiUnmanagedNetwork* network, int edgeId)
	{
		GraphEdge edge = CHmiUnmanagedNetwork.Of(network).VisibleEdge(edgeId);
		return edge == null ? 0 : edge.Stop;
	}

	public static CIdList* CHmiUnmanagedNetwork_GetInEdgesOfVertex(CHmiUnmanagedNetwork* network, int vertexId)
	{
		// Each call makes a new CIdList block that the caller owns; per CIdList_ResetList it is
		// reset and then freed with delete.
		return CIdList.New(CHmiUnmanagedNetwork.Of(network).InEdgesOf(vertexId));
	}

	public static CIdList* CHmiUnmanagedNetwork_GetOutEdgesOfVertex(CHmiUnmanagedNetwork* network, int vertexId)
	{
		return CIdList.New(CHmiUnmanagedNetwork.Of(network).OutEdgesOf(vertexId));
	}

	public static CIdList* CHmiUnmanagedNetwork_GetAllEdgesOfVertex(CHmiUnmanagedNetwork* network, int vertexId)
	{
		return CIdList.New(CHmiUnmanagedNetwork.Of(network).AllEdgesOf(vertexId));
	}

	public static int CHmiUnmanagedNetwork_GetEdgeInCountOfVertex(CHmiUnmanagedNetwork* network, int vertexId)
	{
		// The counts read Count from the same edge lists without allocating a CIdList block.
		return CHmiUnmanagedNetwork.Of(network).InEdgesOf(vertexId).Count;
	}

	public static int CHmiUnmanagedNetwork_GetEdgeOutCountOfVertex(CHmiUnmanagedNetwork* network, int vertexId)
	{
		return CHmiUnmanagedNetwork.Of(network).OutEdgesOf(vertexId).Count;
	}

	public static int CHmiUnmanagedNetwork_GetAllEdgeCountOfVertex(CHmiUnmanagedNetwork* network, int vertexId)
	{
		return CHmiUnmanagedNetwork.Of(network).AllEdgesOf(vertexId).Count;
	}

	public static CIdList* CHmiUnmanagedNetwork_GetAllVertexIds(CHmiUnmanagedNetwork* network)
	{
		// The list starts empty and is filled in the graph's enumeration order; a graph without
		// vertices gives a list of count 0, not a null pointer.
		CIdList* list = CIdList.New(null);
		foreach (GraphVertex vertex in CHmiUnmanagedNetwork.Of(network).Vertices)
			list->Add(vertex.Id);
		return list;
	}

	public static CIdList* CHmiUnmanagedNetwork_GetAllEdgeIds(CHmiUnmanagedNetwork* network)
	{
		CIdList* list = CIdList.New(null);
		foreach (GraphEdge edge in CHmiUnmanagedNetwork.Of(network).Edges)
			list->Add(edge.Id);
		return list;
	}

	public static int CHmiUnmanagedNetwork_GetNumberOfVertexes(CHmiUnmanagedNetwork* network)
	{
		return CHmiUnmanagedNetwork.Of(network).NumberOfVertexes;
	}

	public static int CHmiUnmanagedNetwork_GetNumberOfEdges(CHmiUnmanagedNetwork* network)
	{
		return CHmiUnmanagedNetwork.Of(network).NumberOfEdges;
	}

	public static CIdList* CHmiUnmanagedNetwork_GetDeadEndNodes(CHmiUnmanagedNetwork* network)
	{
		return CIdList.New(CHmiUnmanagedNetwork.Of(network).DeadEndNodes());
	}

	public static CIdList* CHmiUnmanagedNetwork_GetOrphanedNodes(CHmiUnmanagedNetwork* network)
	{
		return CIdList.New(CHmiUnmanagedNetwork.Of(network).OrphanedNodes());
	}

	public static CIdList* CHmiUnmanagedNetwork_GetDuplicateLinks(CHmiUnmanagedNetwork* network)
	{
		return CIdList.New(CHmiUnmanagedNetwork.Of(network).DuplicateLinks());
	}

	public static CIdList* CHmiUnmanagedNetwork_GetLinksMissingNodes(CHmiUnmanagedNetwork* network)
	{
		return CIdList.New(CHmiUnmanagedNetwork.Of(network).LinksMissingNodes());
	}

	public static void CHmiUnmanagedNetwork_PrintNetwork(CHmiUnmanagedNetwork* network, int index)
	{
		// Output goes to Console.Out, and index is passed through unchanged to Print.
		CHmiUnmanagedNetwork.Of(network).Print(index, Console.Out);
	}

	public static void* CHmiUnmanagedNetwork_GetVertexData(CHmiUnmanagedNetwork* network, int vertexId)
	{
		return CHmiUnmanagedNetwork.GetVertexData(network, vertexId);
	}

	public static void CHmiUnmanagedNetwork_SetVertexData(CHmiUnmanagedNetwork* network, int vertexId, void* data)
	{
		CHmiUnmanagedNetwork.SetVertexData(network, vertexId, data);
	}

	#endregion

	#region Id lists

	public static int CIdList_GetCount(CIdList* list)
	{
		// A null list counts as empty, so a caller can loop to the count without checking the
		// pointer first.
		return list == null ? 0 : list->size();
	}

	public static int CIdList_GetId(CIdList* list, int index)
	{
		// Neither the pointer nor the index is checked here; index must lie in 0 to count minus 1
		// of a non-null list.
		return (*list)[index];
	}

	public static bool CIdList_Contains(CIdList* list, int id)
	{
		// A null list contains nothing.
		return list != null && list->Contains(id);
	}

	/// <summary>
	/// Empties the list and frees its array; the block is freed by delete.
	/// </summary>
	public static void CIdList_ResetList(CIdList* list)
	{
		// The list must not be null, since Reset is called on it directly.
		list->Reset();
	}

	#endregion

	#region Records

	public static int CVertexData_GetIncomingEdge(CVertexData* data)
	{
		// The record accessors read and write the struct fields in place; for example,
		// CVertexData_SetOutgoingEdge here is what NativeData.OutgoingEdge later reads back.
		return data->incomingEdge;
	}

	public static void CVertexData_SetIncomingEdge(CVertexData* data, int edgeId)
	{
		data->incomingEdge = edgeId;
	}

	public static int CVertexData_GetOutgoingEdge(CVertexData* data)
	{
		return data->outgoingEdge;
	}

	public static void CVertexData_SetOutgoingEdge(CVertexData* data, int edgeId)
	{
		data->outgoingEdge = edgeId;
	}

	public static int CGraphElementData_GetId(CGraphElementData* data)
	{
		return data->id;
	}

	public static void CGraphElementData_SetId(CGraphElementData* data, int id)
	{
		data->id = id;
	}

	public static int CGraphElementData_GetType(CGraphElementData* data)
	{
		return data->type;
	}

	public static void CGraphElementData_SetType(CGraphElementData* data, int type)
	{
		data->type = type;
	}

	public static bool CGraphElementData_IsActive(CGraphElementData* data)
	{
		// Booleans are stored as the ints 1 and 0, and any nonzero value reads as true.
		return data->isActive != 0;
	}

	public static void CGraphElementData_SetActiveStatus(CGraphElementData* data, bool isActive)
	{
		data->isActive = isActive ? 1 : 0;
	}

	public static CIdahoVertexData* CIdahoVertexData_Construct(CIdahoVertexData* data)
	{
		// Only these three fields are set; the struct's other fields keep whatever the block held.
		data->vertexData.incomingEdge = 0;
		data->vertexData.outgoingEdge = 0;
		data->isClosable = 0;
		return data;
	}

	public static bool CIdahoVertexData_IsClosable(CIdahoVertexData* data)
	{
		return data->isClosable != 0;
	}

	public static void CIdahoVertexData_SetClosable(CIdahoVertexData* data, bool isClosable)
	{
		data->isClosable = isClosable ? 1 : 0;
	}

	/// <summary>
	/// A new edge record: weight 1, initially open, no check valve, not closable, no valves.
	/// </summary>
	public static CIdahoEdgeData* CIdahoEdgeData_Construct(CIdahoEdgeData* data)
	{
		*data = default(CIdahoEdgeData);
		// Clearing the whole record first leaves the valve pointers null and their counts at 0,
		// which the Add functions need to start a fresh array.
		data->weight = 1.0;
		data->isInitialOpen = 1;
		return data;
	}

	public static bool CIdahoEdgeData_HasCheckValve(CIdahoEdgeData* data)
	{
		return data->hasCheckValve != 0;
	}

	public static void CIdahoEdgeData_SetCheckValve(CIdahoEdgeData* data, bool hasCheckValve)
	{
		// Edge-record flags are bytes, unlike the int flags of CGraphElementData, but they follow
		// the same rule that nonzero means true.
		data->hasCheckValve = (byte)(hasCheckValve ? 1 : 0);
	}

	public static double CIdahoEdgeData_GetWeight(CIdahoEdgeData* data)
	{
		return data->weight;
	}

	public static void CIdahoEdgeData_SetWeight(CIdahoEdgeData* data, double weight)
	{
		data->weight = weight;
	}

	public static bool CIdahoEdgeData_IsClosable(CIdahoEdgeData* data)
	{
		return data->isClosable != 0;
	}

	public static void CIdahoEdgeData_SetClosable(CIdahoEdgeData* data, bool isClosable)
	{
		data->isClosable = (byte)(isClosable ? 1 : 0);
	}

	public static bool CIdahoEdgeData_IsDivisible(CIdahoEdgeData* data)
	{
		return data->isDivisible != 0;
	}

	public static void CIdahoEdgeData_SetDivisible(CIdahoEdgeData* data, bool isDivisible)
	{
		data->isDivisible = (byte)(isDivisible ? 1 : 0);
	}

	public static bool CIdahoEdgeData_IsInitialOpen(CIdahoEdgeData* data)
	{
		return data->isInitialOpen != 0;
	}

	public static void CIdahoEdgeData_SetInitialOpenStatus(CIdahoEdgeData* data, bool isInitialOpen)
	{
		data->isInitialOpen = (byte)(isInitialOpen ? 1 : 0);
	}

	public static int CIdahoEdgeData_GetValveIdCount(CIdahoEdgeData* data)
	{
		return data->valveIdCount;
	}

	public static void CIdahoEdgeData_AddValveId(CIdahoEdgeData* data, int id)
	{
		// The array grows by exactly one element per call. For example, with valveIdCount 2 it is
		// resized to 3 * 4 = 12 bytes, the id goes to index 2, and the count becomes 3.
		data->valveIds = (int*)Grow((IntPtr)data->valveIds, (data->valveIdCount + 1) * sizeof(int));
		data->valveIds[data->valveIdCount++] = id;
	}

	public static int CIdahoEdgeData_GetValveId(CIdahoEdgeData* data, int index)
	{
		// Reads with no range check; index must be below valveIdCount.
		return data->valveIds[index];
	}

	public static void CIdahoEdgeData_AddValveDistance(CIdahoEdgeData* data, double distance)
	{
		// Distances use their own array and count, so nothing here keeps them in step with the
		// valve ids; callers must add them in matching order if they are to pair up.
		data->valveDistances = (double*)Grow((IntPtr)data->valveDistances, (data->valveDistanceCount + 1) * sizeof(double));
		data->valveDistances[data->valveDistanceCount++] = distance;
	}

	public static double CIdahoEdgeData_GetValveDistance(CIdahoEdgeData* data, int index)
	{
		return data->valveDistances[index];
	}

	private static IntPtr Grow(IntPtr block, int size)
	{
		// The first growth allocates, and later ones reallocate, which may move the block; the
		// returned pointer must replace the stored one. FreeEdgeData frees both arrays with
		// FreeHGlobal.
		return block == IntPtr.Zero ? Marshal.AllocHGlobal(size) : Marshal.ReAllocHGlobal(block, (IntPtr)size);
	}

	#endregion

	#region Least-cost paths

	/// <summary>
	/// Runs the search; with useRule false it ignores the directions its kind follows.
	/// </summary>
	public static void CDijkstraSearch_Run(GraphAlgorithms.dijkstra* search, bool useRule)
	{
		search->Target.Run(useRule);
	}

	public static void CDijkstraSearch_PostProcessing(CDijkstraSearch* search)
	{
		// Like Run, this reaches the search object through the block's Target handle, so the block
		// must already hold a handle to a live search.
		search->Target.PostProcessing();
	}

	public static bool CDijkstraSearch_CheckData(CDijkstraSearch* search)
	{
		return search->Target.CheckData();
	}

	public static CIdList* CDijkstraSearch_GetVertexesInPath(CDijkstraSearch* search)
	{
		// The path is copied into a new CIdList block that the caller owns and must reset and
		// delete.
		return CIdList.New(search->Target.PathVertexes);
	}

	public static CIdList* CDijkstraSearch_GetEdgesInPath(CDijkstraSearch* search, bool removeNonDomainEdges)
	{
		// removeNonDomainEdges is passed straight to PathEdges, which returns the path's edges.
		return CIdList.New(search->Target.PathEdges(removeNonDomainEdges));
	}

	public static dijkstra_zendadexlandavioed* dijkstra_zendadexlandavioed_Construct(dijkstra_zendadexlandavioed* block, CHmiUnmanagedNetwork* network)
	{
		// The block's first field receives the handle, so it must be at least pointer-sized. The
		// search follows edge direction over the network's graph, and NativeData.Destroy later
		// frees the handle together with the block.
		NativeData.Attach(block, new ShortestPath(CHmiUnmanagedNetwork.Of(network), WalkRule.EdgeDirection));
		return block;
	}

	public static bool dijkstra_landavioed_PathFound(dijkstra_landavioed* search)
	{
		return dijkstra_landavioed.PathFound(search);
	}

	#endregion
}
