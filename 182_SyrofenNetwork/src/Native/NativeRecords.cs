using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Syrofen.Network.Native;

/// <summary>
/// The graph of a network: a block holding a handle to the managed graph.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CHmiGraph
{
	private IntPtr handle;

	internal NetworkGraph Target
	{
		get { return NativeData.Target<NetworkGraph>(handle); }
	}

	internal static NetworkGraph Of(CHmiGraph* graph)
	{
		return graph == null ? null : graph->Target;
	}
}

/// <summary>
/// The native network. Its first field is the graph pointer, which the searches read straight
/// from the block.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CHmiUnmanagedNetwork
{
	internal CHmiGraph* graph;

	public CHmiGraph* Graph()
	{
		return graph;
	}

	internal static NetworkGraph Of(CHmiUnmanagedNetwork* network)
	{
		return network == null ? null : CHmiGraph.Of(network->graph);
	}

	public static void* GetVertexData(CHmiUnmanagedNetwork* network, int vertexId)
	{
		GraphVertex vertex = Of(network).Vertex(vertexId);
		return vertex == null ? null : (void*)vertex.Data;
	}

	public static void* GetEdgeData(CHmiUnmanagedNetwork* network, int edgeId)
	{
		GraphEdge edge = Of(network).Edge(edgeId);
		return edge == null ? null : (void*)edge.Data;
	}

	/// <summary>
	/// The network takes the record over and frees it with the edge; a record it held before is
	/// freed now. An edge that is not in the graph leaves the record with the caller.
	/// </summary>
	public static void SetEdgeData(CHmiUnmanagedNetwork* network, int edgeId, void* data)
	{
		GraphEdge edge = Of(network).Edge(edgeId);
		if (edge == null)
			return;
		if (edge.Data != (IntPtr)data)
			NativeData.FreeEdgeData(edge.Data);
		edge.Data = (IntPtr)data;
	}

	public static void SetVertexData(CHmiUnmanagedNetwork* network, int vertexId, void* data)
	{
		GraphVertex vertex = Of(network).Vertex(vertexId);
		if (vertex == null)
			return;
		if (vertex.Data != (IntPtr)data)
			NativeData.Free(vertex.Data);
		vertex.Data = (IntPtr)data;
	}
}

/// <summary>
/// A native list of ids: a growable array of ints.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CIdList
{
	private int* items;
	private int count;
	private int capacity;

	public int size()
	{
		return count;
	}

	public int this[int index]
	{
		get { return items[index]; }
	}

	public void clear()
	{
		count = 0;
	}

	public bool Contains(int id)
	{
		for (int i = 0; i < count; i++)
			if (items[i] == id)
				return true;
		return false;
	}

	internal void Add(int id)
	{
		if (count == capacity)
		{
			capacity = capacity == 0 ? 16 : capacity * 2;
			items = items == null ? (int*)Marshal.AllocHGlobal(capacity * sizeof(int))
				: (int*)Marshal.ReAllocHGlobal((IntPtr)items, (IntPtr)(capacity * sizeof(int)));
		}
		items[count++] = id;
	}

	/// <summary>
	/// Frees the array; the list is empty afterwards and its block can be freed.
	/// </summary>
	internal void Reset()
	{
		NativeData.Free((IntPtr)items);
		items = null;
		count = 0;
		capacity = 0;
	}

	internal static CIdList* New(IEnumerable<int> ids)
	{
		CIdList* list = (CIdList*)NativeData.Allocate((ulong)sizeof(CIdList));
		if (ids != null)
			foreach (int id in ids)
				list->Add(id);
		return list;
	}

	/// <summary>
	/// Frees the array and the list block.
	/// </summary>
	public static void Delete(CIdList* list)
	{
		if (list == null)
			return;
		list->Reset();
		NativeData.Free((IntPtr)list);
	}
}

/// <summary>
/// The record of a directed vertex: the edges by which flow enters and leaves it.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct CVertexData
{
	internal int incomingEdge;
	internal int outgoingEdge;
}

/// <summary>
/// The vertex record of the storm network, laid out as CVertexData.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CGarvivikVertexData
{
	internal CVertexData vertexData;

	public static CVertexData* Init(CVertexData* data)
	{
		data->incomingEdge = 0;
		data->outgoingEdge = 0;
		return data;
	}
}

/// <summary>
/// The vertex record of the water network: CVertexData followed by the closable flag.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct CIdahoVertexData
{
	internal CVertexData vertexData;
	internal int isClosable;
}

/// <summary>
/// The edge record of the water network (40 bytes): weight, flags, and the isolation valves
/// along the pipe with their distances from its start.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CIdahoEdgeData
{
	internal double weight;
	internal byte hasCheckValve;
	internal byte isClosable;
	internal byte isDivisible;
	internal byte isInitialOpen;
	internal int valveIdCount;
	internal int* valveIds;
	internal int valveDistanceCount;
	internal int reserved;
	internal double* valveDistances;
}

/// <summary>
/// The record of a graph element: its id, type and active flag.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct CGraphElementData
{
	internal int id;
	internal int type;
	internal int isActive;
}
