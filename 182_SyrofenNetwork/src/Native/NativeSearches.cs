using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Syrofen.Network.Native;

namespace GraphAlgorithms
{
	/// <summary>
	/// The common pointer of the depth first traces; the block holds a handle to a TraceSearch.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct dfs
	{
		private IntPtr handle;

		internal TraceSearch Target
		{
			get { return NativeData.Target<TraceSearch>(handle); }
		}
	}

	/// <summary>
	/// The common pointer of the least-cost path searches; the block holds a handle to a
	/// ShortestPath.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct dijkstra
	{
		private IntPtr handle;

		internal ShortestPath Target
		{
			get { return NativeData.Target<ShortestPath>(handle); }
		}
	}
}

/// <summary>
/// The upstream trace of the water network: against the flow, pipes passable both ways but
/// check valves and directed nodes only one way.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct dfs_upstream
{
	private IntPtr handle;

	public static implicit operator GraphAlgorithms.dfs*(dfs_upstream search)
	{
		return (GraphAlgorithms.dfs*)NativeData.Create(new TraceSearch(WalkRule.WaterFlow, true));
	}
}

/// <summary>
/// The downstream trace of the water network.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct dfs_landavioed
{
	private IntPtr handle;

	public static implicit operator GraphAlgorithms.dfs*(dfs_landavioed search)
	{
		return (GraphAlgorithms.dfs*)NativeData.Create(new TraceSearch(WalkRule.WaterFlow, false));
	}
}

/// <summary>
/// The upstream trace that follows the calculated pipe flows.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct dfs_flowupstream
{
	private IntPtr handle;

	public static dfs_flowupstream* Init(dfs_flowupstream* block)
	{
		NativeData.Attach(block, new TraceSearch(WalkRule.FlowResults, true));
		return block;
	}
}

/// <summary>
/// The downstream trace that follows the calculated pipe flows.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct dfs_flowdownstream
{
	private IntPtr handle;

	public static dfs_flowdownstream* Init(dfs_flowdownstream* block)
	{
		NativeData.Attach(block, new TraceSearch(WalkRule.FlowResults, false));
		return block;
	}
}

/// <summary>
/// The least-cost path search that ignores directions.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CDijkstraSearch
{
	private IntPtr handle;

	internal ShortestPath Target
	{
		get { return NativeData.Target<ShortestPath>(handle); }
	}

	internal static CDijkstraSearch* Create(CHmiUnmanagedNetwork* network)
	{
		return (CDijkstraSearch*)NativeData.Create(new ShortestPath(CHmiUnmanagedNetwork.Of(network), WalkRule.Undirected));
	}
}

/// <summary>
/// The least-cost path search along the direction of the edges (start to stop), through
/// directed nodes only by their outgoing edge.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct dijkstra_landavioed
{
	private IntPtr handle;

	public dijkstra_landavioed(CHmiUnmanagedNetwork* network)
	{
		handle = GCHandle.ToIntPtr(GCHandle.Alloc(new ShortestPath(CHmiUnmanagedNetwork.Of(network), WalkRule.EdgeDirection)));
	}

	/// <summary>
	/// A block holding the search that the value was built with.
	/// </summary>
	public static implicit operator dijkstra_landavioed*(dijkstra_landavioed search)
	{
		dijkstra_landavioed* block = (dijkstra_landavioed*)NativeData.Allocate((ulong)sizeof(dijkstra_landavioed));
		*block = search;
		return block;
	}

	public int PathFound()
	{
		ShortestPath search = NativeData.Target<ShortestPath>(handle);
		return search != null && search.PathFound ? 1 : 0;
	}

	public static bool PathFound(dijkstra_landavioed* search)
	{
		return search != null && search->PathFound() != 0;
	}
}

/// <summary>
/// The directed least-cost path search of the sewer network.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct dijkstra_zendadexlandavioed
{
	private IntPtr handle;
}

/// <summary>
/// The directed least-cost path search of the storm network.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct dijkstra_garviviklandavioed
{
	private IntPtr handle;

	public static dijkstra_garviviklandavioed* Init(dijkstra_garviviklandavioed* block, CHmiUnmanagedNetwork* network)
	{
		NativeData.Attach(block, new ShortestPath(CHmiUnmanagedNetwork.Of(network), WalkRule.EdgeDirection));
		return block;
	}
}

/// <summary>
/// The depth first search of the whole graph, directions ignored.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CDfsSearch
{
	private IntPtr handle;

	private GraphSearch Target
	{
		get { return NativeData.Target<GraphSearch>(handle); }
	}

	internal static CDfsSearch* Create(CHmiUnmanagedNetwork* network)
	{
		return (CDfsSearch*)NativeData.Create(new GraphSearch(CHmiUnmanagedNetwork.Of(network), false));
	}

	public int StartVertex
	{
		set { Target.StartVertex = value; }
	}

	public bool StoreNonTreeEdges
	{
		set { Target.Walk.StoreNonTreeEdges = value; }
	}

	public bool ScanWholeGraph
	{
		set { Target.Walk.ScanWholeGraph = value; }
	}

	public void Run()
	{
		Target.Run();
	}

	public CIdList* GetSearchedVertexes()
	{
		return CIdList.New(Target.Walk.Vertexes);
	}

	public CIdList* GetSearchedEdges()
	{
		return CIdList.New(Target.Walk.TreeEdges);
	}

	public CIdList* GetSearchedNonTreeEdges()
	{
		return CIdList.New(Target.Walk.NonTreeEdges);
	}

	public bool ReachedVertex(int vertexId)
	{
		return Target.Walk.Reached(vertexId);
	}

	public CIdList* GetUnsearchedVertexes()
	{
		return CIdList.New(Target.Walk.UnreachedVertexes());
	}

	public CIdList* GetUnsearchedEdges()
	{
		return CIdList.New(Target.Walk.UnmetEdges());
	}
}

/// <summary>
/// The breadth first search, directions ignored, with the level of each vertex. The lists it
/// hands out stay its own; each call replaces the previous list of that kind.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CBfsSearch
{
	private IntPtr handle;

	private GraphSearch Target
	{
		get { return NativeData.Target<GraphSearch>(handle); }
	}

	public static CBfsSearch* Create(CHmiUnmanagedNetwork* network)
	{
		return (CBfsSearch*)NativeData.Create(new GraphSearch(CHmiUnmanagedNetwork.Of(network), true));
	}

	public int StartVertex
	{
		set { Target.StartVertex = value; }
	}

	public bool StoreNonTreeEdges
	{
		set { Target.Walk.StoreNonTreeEdges = value; }
	}

	/// <summary>
	/// Levels are always kept.
	/// </summary>
	public bool CalculateLevel
	{
		set { }
	}

	public void Run()
	{
		Target.Run();
	}

	public CIdList* GetSearchedVertexes()
	{
		return Target.OwnedList(0, Target.Walk.Vertexes);
	}

	public CIdList* GetSearchedEdges()
	{
		return Target.OwnedList(1, Target.Walk.TreeEdges);
	}

	public CIdList* GetSearchedNonTreeEdges()
	{
		return Target.OwnedList(2, Target.Walk.NonTreeEdges);
	}

	public bool ReachedVertex(int vertexId)
	{
		return Target.Walk.Reached(vertexId);
	}

	public int GetBfsLevel(int vertexId)
	{
		return Target.Walk.Level(vertexId);
	}
}

namespace Syrofen.Network.Native
{
	/// <summary>
	/// The plain depth or breadth first search behind CDfsSearch and CBfsSearch.
	/// </summary>
	internal sealed unsafe class GraphSearch
	{
		public readonly NetworkGraph Graph;
		public readonly Traversal Walk = new Traversal();
		public int StartVertex;
		private readonly IntPtr[] ownedLists = new IntPtr[3];

		public GraphSearch(NetworkGraph graph, bool breadthFirst)
		{
			Graph = graph;
			Walk.BreadthFirst = breadthFirst;
		}

		public void Run()
		{
			Walk.Run(Graph, StartVertex);
		}

		public CIdList* OwnedList(int kind, List<int> ids)
		{
			CIdList.Delete((CIdList*)ownedLists[kind]);
			CIdList* list = CIdList.New(ids);
			ownedLists[kind] = (IntPtr)list;
			return list;
		}
	}
}

/// <summary>
/// The least-cost path from a vertex to the nearest vertex of a type, directions ignored.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CPathToNearestElementOfTypeSearch
{
	private IntPtr handle;

	private static NearestElementOfTypeSearch Of(CPathToNearestElementOfTypeSearch* search)
	{
		return NativeData.Target<NearestElementOfTypeSearch>(search);
	}

	public static CPathToNearestElementOfTypeSearch* Init(CPathToNearestElementOfTypeSearch* block, CHmiUnmanagedNetwork* network)
	{
		NativeData.Attach(block, new NearestElementOfTypeSearch(CHmiUnmanagedNetwork.Of(network), WalkRule.Undirected, false));
		return block;
	}

	public static void SetSearchNodeType(CPathToNearestElementOfTypeSearch* search, int type)
	{
		Of(search).SearchNodeType = type;
	}

	public static void SetStartVertex(CPathToNearestElementOfTypeSearch* search, int vertexId)
	{
		Of(search).Source = vertexId;
	}

	public static void SetWeight(CPathToNearestElementOfTypeSearch* search, IDictionary weights)
	{
		Of(search).SetWeight(weights);
	}

	public static bool IsPathFound(CPathToNearestElementOfTypeSearch* search)
	{
		return Of(search).PathFound;
	}

	public static void Run(CPathToNearestElementOfTypeSearch* search)
	{
		Of(search).Run();
	}

	public static CIdList* GetVertexesInPath(CPathToNearestElementOfTypeSearch* search)
	{
		return CIdList.New(Of(search).PathVertexes);
	}

	public static CIdList* GetEdgesInPath(CPathToNearestElementOfTypeSearch* search)
	{
		return CIdList.New(Of(search).PathEdges(false));
	}
}

/// <summary>
/// The path to the nearest vertex of a type downstream, by the flow rules of the water network.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CPathToNearestDownstreamElementOfTypeSearch
{
	private IntPtr handle;

	public static CPathToNearestDownstreamElementOfTypeSearch* Init(CPathToNearestDownstreamElementOfTypeSearch* block, CHmiUnmanagedNetwork* network)
	{
		NativeData.Attach(block, new NearestElementOfTypeSearch(CHmiUnmanagedNetwork.Of(network), WalkRule.WaterFlow, false));
		return block;
	}
}

/// <summary>
/// The path to the nearest vertex of a type upstream.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CPathToNearestUpstreamElementOfTypeSearch
{
	private IntPtr handle;

	public static CPathToNearestUpstreamElementOfTypeSearch* Init(CPathToNearestUpstreamElementOfTypeSearch* block, CHmiUnmanagedNetwork* network)
	{
		NativeData.Attach(block, new NearestElementOfTypeSearch(CHmiUnmanagedNetwork.Of(network), WalkRule.WaterFlow, true));
		return block;
	}
}

/// <summary>
/// Tells whether an edge is the only way between its two vertices: no other route of active
/// edges joins them, within maxDepth edges when a depth is given.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CLinkLoopSearch
{
	private IntPtr handle;

	public static CLinkLoopSearch* Init(CLinkLoopSearch* block, CHmiUnmanagedNetwork* network)
	{
		NativeData.Attach(block, CHmiUnmanagedNetwork.Of(network));
		return block;
	}

	public static bool IsEdgeDisconnecting(CLinkLoopSearch* search, int edgeId)
	{
		return IsEdgeDisconnecting(search, edgeId, int.MaxValue);
	}

	public static bool IsEdgeDisconnecting(CLinkLoopSearch* search, int edgeId, int maxDepth)
	{
		NetworkGraph graph = NativeData.Target<NetworkGraph>(search);
		GraphEdge edge = graph.VisibleEdge(edgeId);
		if (edge == null || edge.Start == edge.Stop)
			return false;

		Dictionary<int, int> depth = new Dictionary<int, int>();
		Queue<int> queue = new Queue<int>();
		depth[edge.Start] = 0;
		queue.Enqueue(edge.Start);
		while (queue.Count > 0)
		{
			int vertexId = queue.Dequeue();
			if (depth[vertexId] >= maxDepth)
				continue;
			foreach (GraphEdge other in graph.EdgesOf(vertexId))
			{
				if (other.Id == edgeId || !other.IsActive)
					continue;
				int far = other.Other(vertexId);
				if (depth.ContainsKey(far) || graph.VisibleVertex(far) == null)
					continue;
				if (far == edge.Stop)
					return false;
				depth[far] = depth[vertexId] + 1;
				queue.Enqueue(far);
			}
		}
		return true;
	}
}

/// <summary>
/// Finds the elements of a water network that no water source (reservoir or tank) feeds: the
/// active vertices not reached from a source through active, open edges, and the active edges
/// with an end not reached.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CWaterIsolatedElementSearch
{
	private IntPtr handle;

	/// <summary>
	/// Vertex types of the water network that feed it.
	/// </summary>
	internal const short Reservoir = 2;
	internal const short Tank = 3;

	private IsolatedElements Target
	{
		get { return NativeData.Target<IsolatedElements>(handle); }
	}

	internal static CWaterIsolatedElementSearch* Create(CHmiUnmanagedNetwork* network)
	{
		return (CWaterIsolatedElementSearch*)NativeData.Create(new IsolatedElements(CHmiUnmanagedNetwork.Of(network)));
	}

	public void WaterIsolatedElementSearch()
	{
		Target.Run();
	}

	public CIdList* IsolatedPipes()
	{
		return CIdList.New(Target.Pipes);
	}

	public CIdList* IsolatedNodes()
	{
		return CIdList.New(Target.Nodes);
	}
}

namespace Syrofen.Network.Native
{
	internal sealed class IsolatedElements
	{
		private readonly NetworkGraph graph;
		public readonly List<int> Nodes = new List<int>();
		public readonly List<int> Pipes = new List<int>();

		public IsolatedElements(NetworkGraph graph)
		{
			this.graph = graph;
		}

		public void Run()
		{
			Nodes.Clear();
			Pipes.Clear();
			HashSet<int> fed = new HashSet<int>();
			Queue<int> queue = new Queue<int>();
			foreach (GraphVertex vertex in graph.Vertices)
			{
				if (vertex.IsActive && (vertex.Type == CWaterIsolatedElementSearch.Reservoir || vertex.Type == CWaterIsolatedElementSearch.Tank))
				{
					fed.Add(vertex.Id);
					queue.Enqueue(vertex.Id);
				}
			}
			while (queue.Count > 0)
			{
				int vertexId = queue.Dequeue();
				foreach (GraphEdge edge in graph.EdgesOf(vertexId))
				{
					if (!edge.IsActive || !NativeData.IsInitialOpen(edge.Data))
						continue;
					int far = edge.Other(vertexId);
					GraphVertex farVertex = graph.VisibleVertex(far);
					if (farVertex == null || !farVertex.IsActive || !fed.Add(far))
						continue;
					queue.Enqueue(far);
				}
			}
			foreach (GraphVertex vertex in graph.Vertices)
				if (vertex.IsActive && !fed.Contains(vertex.Id))
					Nodes.Add(vertex.Id);
			foreach (GraphEdge edge in graph.Edges)
				if (edge.IsActive && (!fed.Contains(edge.Start) || !fed.Contains(edge.Stop)))
					Pipes.Add(edge.Id);
		}
	}
}
