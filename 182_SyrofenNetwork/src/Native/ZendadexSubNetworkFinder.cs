using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Syrofen.Network.Native;

/// <summary>
/// Vertex types of the sewer network at which a trace ends: the wet well (the sewer's tank) and
/// the outfall (its reservoir).
/// </summary>
public enum CZendadexGraphConstants
{
	HMGRA_ZENDADEX_TANK = 3,
	HMGRA_ZENDADEX_RESERVOIR = 4
}

/// <summary>
/// Splits a sewer network into gravity and pressure subnetworks and checks how they join.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CZendadexSubNetworkFinder
{
	private IntPtr handle;

	internal ZendadexSubNetworkFinder Target
	{
		get { return NativeData.Target<ZendadexSubNetworkFinder>(handle); }
	}

	public static CZendadexSubNetworkFinder* Create(CHmiUnmanagedNetwork* network)
	{
		return (CZendadexSubNetworkFinder*)NativeData.Create(new ZendadexSubNetworkFinder(CHmiUnmanagedNetwork.Of(network)));
	}

	public void FindAllSubNetworks() { Target.Analyze(); }
	public void FindGravitySubnetworksAndLoops() { Target.Analyze(); }
	public void FlagLoopLinksInSubNetworks() { Target.Analyze(); }
	public void FindLoopsInSubNetworks() { Target.Analyze(); }
	public void FindSubNetworksWithoutOutlet() { Target.Analyze(); }

	public bool NetWorkWithNoElements() { return Target.NoElements; }
	public bool GravityConduitsConnectedToPressureNodes() { return Target.GravityLinksOnPressureNodes.Count > 0; }
	public bool NoOutletInSubNetwork() { return Target.PartsWithoutOutfall.Count > 0; }
	public bool IsNonConnectedGravityElements() { return Target.GravityNodesWithoutOutlet.Count > 0 || Target.GravityLinksWithoutOutlet.Count > 0; }
	public bool IsUnConnectedPressureNodes() { return Target.PressureNodesWithoutReceiver.Count > 0 || Target.PressurePipesWithoutReceiver.Count > 0; }
	public bool HasLoopsInGravityNetwork() { return Target.GravityLinksInLoops.Count > 0; }
	public bool IsDiversionLinkFromDownStreamToUpStream() { return Target.BackwardDiversionLinks.Count > 0; }
	public bool HasSubNetworkCycles() { return Target.LoopedGraphLinks.Count > 0; }

	public int NumberOfSubNetworks() { return Target.SubNetworks.Count; }

	/// <summary>
	/// A new block for the subnetwork; the caller deletes it.
	/// </summary>
	public CZendadexSubNetwork* GetSubNetwork(int index)
	{
		return (CZendadexSubNetwork*)NativeData.Create(Target.SubNetworks[index]);
	}

	public int NumberOfSubNetworkGraphLoops() { return Target.LoopedGraphLinks.Count; }

	public CZendadexSubNetworkGraphLinkData* GetSubNetworkGraphLinkData(int index)
	{
		return (CZendadexSubNetworkGraphLinkData*)Target.LinkBlock(index);
	}
}

/// <summary>
/// One subnetwork found by the finder; NetworkType is 1 for gravity and 2 for pressure.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CZendadexSubNetwork
{
	private IntPtr handle;

	internal ZendadexSubNetwork Target
	{
		get { return NativeData.Target<ZendadexSubNetwork>(handle); }
	}

	public int NetworkType()
	{
		return Target.NetworkType;
	}

	/// <summary>
	/// Lets go of the subnetwork's object; the block is freed by Delete.
	/// </summary>
	public void ClearGraphMemory()
	{
		fixed (CZendadexSubNetwork* self = &this)
			NativeData.Detach(self);
	}

	public static void Delete(CZendadexSubNetwork* subNetwork)
	{
		NativeData.Destroy(subNetwork);
	}
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct CZendadexGravitySubNetwork
{
	private IntPtr handle;

	internal ZendadexSubNetwork Target
	{
		get { return NativeData.Target<ZendadexSubNetwork>(handle); }
	}
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct CZendadexPressureSubNetwork
{
	private IntPtr handle;

	internal ZendadexSubNetwork Target
	{
		get { return NativeData.Target<ZendadexSubNetwork>(handle); }
	}
}

/// <summary>
/// A link of the subnetwork graph: how one subnetwork drains into another.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CZendadexSubNetworkGraphLinkData
{
	private IntPtr handle;

	internal ZendadexSubNetworkLink Target
	{
		get { return NativeData.Target<ZendadexSubNetworkLink>(handle); }
	}
}

namespace Syrofen.Network.Native
{
	internal sealed class ZendadexSubNetwork
	{
		public int NetworkType;
		public readonly List<int> Nodes = new List<int>();
		public readonly List<int> Edges = new List<int>();
		/// <summary>
		/// Gravity: its outfalls and wet wells. Pressure: the gravity nodes at its ends.
		/// </summary>
		public readonly List<int> Outlets = new List<int>();
	}

	/// <summary>
	/// A link of the subnetwork graph. LinkType is FromGravityToPressure (1, through a wet well),
	/// FromPressureToGravity (2, into a receiving node) or FromGravityToGravity (3, by diversion
	/// links).
	/// </summary>
	internal sealed class ZendadexSubNetworkLink
	{
		public int LinkType;
		public int From;
		public int To;
		public int ReceivingNodeId;
		public int WetWellId;
		public readonly List<int> DiversionLinks = new List<int>();
	}

	/// <summary>
	/// The sewer network's subnetworks. Gravity subnetworks are the vertices joined by gravity
	/// pipes; pressure subnetworks the pump, pressure junction and air valve vertices joined by
	/// pressure pipes, with the gravity nodes at their ends (wet wells feeding them, manholes
	/// receiving them). Diversion links join gravity subnetworks.
	/// </summary>
	internal sealed class ZendadexSubNetworkFinder
	{
		// Vertex and edge types of the sewer network, as its network builder adds them.
		public const short WetWell = 3;
		public const short Outfall = 4;
		public const short Pump = 5;
		public const short PressureJunction = 6;
		public const short PumpBattery = 7;
		public const short AirValve = 8;
		public const short GravityPipe = 1;
		public const short PressurePipe = 2;
		public const short DiversionLink = 3;

		private readonly NetworkGraph graph;

		public bool NoElements;
		public readonly List<ZendadexSubNetwork> SubNetworks = new List<ZendadexSubNetwork>();
		public readonly List<int> GravityLinksOnPressureNodes = new List<int>();
		public readonly List<List<int>> PartsWithoutOutfall = new List<List<int>>();
		public readonly List<int> GravityNodesWithoutOutlet = new List<int>();
		public readonly List<int> GravityLinksWithoutOutlet = new List<int>();
		public readonly List<int> PressureNodesWithoutReceiver = new List<int>();
		public readonly List<int> PressurePipesWithoutReceiver = new List<int>();
		public readonly List<List<int>> GravityPartsWithSeveralOutlets = new List<List<int>>();
		public readonly List<int> GravityNodesInLoops = new List<int>();
		public readonly List<int> GravityLinksInLoops = new List<int>();
		public readonly List<int> BackwardDiversionLinks = new List<int>();
		public readonly List<ZendadexSubNetworkLink> LoopedGraphLinks = new List<ZendadexSubNetworkLink>();
		private readonly List<IntPtr> linkBlocks = new List<IntPtr>();

		public ZendadexSubNetworkFinder(NetworkGraph graph)
		{
			this.graph = graph;
		}

		public static bool IsPressureVertex(short type)
		{
			return type == Pump || type == PressureJunction || type == PumpBattery || type == AirValve;
		}

		public static bool IsPressureEdge(short type)
		{
			return type == PressurePipe;
		}

		/// <summary>
		/// The vertices joined to the start by active edges of one kind (pressure pipes, or
		/// gravity pipes and diversion links), directions ignored. Vertices of the other kind are
		/// kept but not passed; the edges used go to edges.
		/// </summary>
		public static List<int> Component(NetworkGraph graph, int start, bool pressure, List<int> edges)
		{
			return Component(graph, start, pressure, true, edges);
		}

		private static List<int> Component(NetworkGraph graph, int start, bool pressure, bool withDiversions, List<int> edges)
		{
			List<int> nodes = new List<int>();
			HashSet<int> seen = new HashSet<int>();
			HashSet<int> usedEdges = new HashSet<int>();
			Queue<int> queue = new Queue<int>();
			seen.Add(start);
			nodes.Add(start);
			queue.Enqueue(start);
			while (queue.Count > 0)
			{
				int vertexId = queue.Dequeue();
				if (vertexId != start && IsPressureVertex(graph.Vertex(vertexId).Type) != pressure)
					continue;
				foreach (GraphEdge edge in graph.EdgesOf(vertexId))
				{
					if (!edge.IsActive || IsPressureEdge(edge.Type) != pressure)
						continue;
					if (!withDiversions && edge.Type == DiversionLink)
						continue;
					int far = edge.Other(vertexId);
					if (graph.VisibleVertex(far) == null)
						continue;
					if (usedEdges.Add(edge.Id))
						edges.Add(edge.Id);
					if (seen.Add(far))
					{
						nodes.Add(far);
						queue.Enqueue(far);
					}
				}
			}
			return nodes;
		}

		public IntPtr LinkBlock(int index)
		{
			while (linkBlocks.Count <= index)
				linkBlocks.Add(CreateBlock(LoopedGraphLinks[linkBlocks.Count]));
			return linkBlocks[index];
		}

		private static unsafe IntPtr CreateBlock(object target)
		{
			return (IntPtr)NativeData.Create(target);
		}

		/// <summary>
		/// Finds the subnetworks and every fault in how they join.
		/// </summary>
		public void Analyze()
		{
			List<GraphVertex> vertices = new List<GraphVertex>(graph.Vertices);
			vertices.Sort(delegate(GraphVertex a, GraphVertex b) { return a.Id.CompareTo(b.Id); });
			NoElements = vertices.Count == 0;

			// Gravity links that end at a pressure node.
			foreach (GraphEdge edge in graph.Edges)
			{
				if (!edge.IsActive || IsPressureEdge(edge.Type))
					continue;
				GraphVertex start = graph.Vertex(edge.Start);
				GraphVertex stop = graph.Vertex(edge.Stop);
				if ((start != null && IsPressureVertex(start.Type)) || (stop != null && IsPressureVertex(stop.Type)))
					GravityLinksOnPressureNodes.Add(edge.Id);
			}

			// Connected parts of the whole network without an outfall.
			HashSet<int> inPart = new HashSet<int>();
			foreach (GraphVertex vertex in vertices)
			{
				if (inPart.Contains(vertex.Id))
					continue;
				Traversal walk = new Traversal();
				walk.Run(graph, vertex.Id);
				inPart.UnionWith(walk.Vertexes);
				bool hasOutfall = false;
				foreach (int nodeId in walk.Vertexes)
					if (graph.Vertex(nodeId).Type == Outfall)
						hasOutfall = true;
				if (!hasOutfall)
				{
					List<int> ids = new List<int>(walk.Vertexes);
					ids.AddRange(walk.AllEdges());
					PartsWithoutOutfall.Add(ids);
				}
			}

			// Gravity subnetworks: gravity pipes only, diversion links join them.
			Dictionary<int, int> gravityPartOf = new Dictionary<int, int>();
			foreach (GraphVertex vertex in vertices)
			{
				if (IsPressureVertex(vertex.Type) || gravityPartOf.ContainsKey(vertex.Id))
					continue;
				ZendadexSubNetwork subNetwork = new ZendadexSubNetwork();
				subNetwork.NetworkType = 1;
				List<int> edges = new List<int>();
				foreach (int nodeId in Component(graph, vertex.Id, false, false, edges))
				{
					if (IsPressureVertex(graph.Vertex(nodeId).Type))
						continue;
					gravityPartOf[nodeId] = SubNetworks.Count;
					subNetwork.Nodes.Add(nodeId);
					short type = graph.Vertex(nodeId).Type;
					if (type == Outfall || type == WetWell)
						subNetwork.Outlets.Add(nodeId);
				}
				subNetwork.Edges.AddRange(edges);
				if (subNetwork.Outlets.Count == 0)
				{
					GravityNodesWithoutOutlet.AddRange(subNetwork.Nodes);
					GravityLinksWithoutOutlet.AddRange(subNetwork.Edges);
				}
				else if (subNetwork.Outlets.Count > 1)
				{
					List<int> ids = new List<int>(subNetwork.Nodes);
					ids.AddRange(subNetwork.Edges);
					GravityPartsWithSeveralOutlets.Add(ids);
				}
				SubNetworks.Add(subNetwork);
			}

			// Pressure subnetworks and the gravity nodes at their ends.
			List<ZendadexSubNetworkLink> graphLinks = new List<ZendadexSubNetworkLink>();
			HashSet<int> inPressurePart = new HashSet<int>();
			foreach (GraphVertex vertex in vertices)
			{
				if (!IsPressureVertex(vertex.Type) || inPressurePart.Contains(vertex.Id))
					continue;
				int index = SubNetworks.Count;
				ZendadexSubNetwork subNetwork = new ZendadexSubNetwork();
				subNetwork.NetworkType = 2;
				List<int> edges = new List<int>();
				// The wet wells feeding the part are linked to it (FromGravityToPressure) and are among its
				// nodes (098 loads them as the pressure engine's tanks), not among its connected gravity
				// nodes, which 098 loads as the part's receiving nodes.
				List<int> ends = new List<int>();
				foreach (int nodeId in Component(graph, vertex.Id, true, edges))
				{
					if (IsPressureVertex(graph.Vertex(nodeId).Type))
					{
						inPressurePart.Add(nodeId);
						subNetwork.Nodes.Add(nodeId);
					}
					else
					{
						ends.Add(nodeId);
						if (graph.Vertex(nodeId).Type == WetWell)
							subNetwork.Nodes.Add(nodeId);
						else
							subNetwork.Outlets.Add(nodeId);
					}
				}
				subNetwork.Edges.AddRange(edges);

				bool hasReceiver = false;
				foreach (int nodeId in ends)
				{
					int gravityPart;
					if (!gravityPartOf.TryGetValue(nodeId, out gravityPart))
						continue;
					foreach (int edgeId in edges)
					{
						GraphEdge edge = graph.Edge(edgeId);
						if (edge.Stop == nodeId)
						{
							hasReceiver = true;
							graphLinks.Add(NewLink(2, index, gravityPart, nodeId, 0));
							break;
						}
						if (edge.Start == nodeId)
						{
							graphLinks.Add(NewLink(1, gravityPart, index, 0, nodeId));
							break;
						}
					}
				}
				if (!hasReceiver)
				{
					PressureNodesWithoutReceiver.AddRange(subNetwork.Nodes);
					PressurePipesWithoutReceiver.AddRange(subNetwork.Edges);
				}
				SubNetworks.Add(subNetwork);
			}

			// Diversion links: between gravity subnetworks they link them; within one they must
			// not lead back upstream.
			foreach (GraphEdge edge in graph.Edges)
			{
				if (!edge.IsActive || edge.Type != DiversionLink)
					continue;
				int from, to;
				if (!gravityPartOf.TryGetValue(edge.Start, out from) || !gravityPartOf.TryGetValue(edge.Stop, out to))
					continue;
				if (from != to)
				{
					ZendadexSubNetworkLink link = NewLink(3, from, to, 0, 0);
					link.DiversionLinks.Add(edge.Id);
					graphLinks.Add(link);
					continue;
				}
				Traversal downstream = new Traversal();
				downstream.Rule = WalkRule.EdgeDirection;
				downstream.Run(graph, edge.Stop);
				if (downstream.Reached(edge.Start))
					BackwardDiversionLinks.Add(edge.Id);
			}

			FindGravityLoops(gravityPartOf);
			FindLoopedGraphLinks(graphLinks);
			if (LoopedGraphLinks.Count == 0)
				OrderByDrainage(graphLinks);
		}

		/// <summary>
		/// Puts the subnetworks in the order they drain, as 098 solves them in list order: each
		/// after the subnetworks that drain into it, otherwise in the order found.
		/// </summary>
		private void OrderByDrainage(List<ZendadexSubNetworkLink> graphLinks)
		{
			int[] feeders = new int[SubNetworks.Count];
			foreach (ZendadexSubNetworkLink link in graphLinks)
				feeders[link.To]++;
			bool[] placed = new bool[SubNetworks.Count];
			List<ZendadexSubNetwork> ordered = new List<ZendadexSubNetwork>();
			while (ordered.Count < SubNetworks.Count)
			{
				int next = 0;
				while (placed[next] || feeders[next] > 0)
					next++;
				placed[next] = true;
				ordered.Add(SubNetworks[next]);
				foreach (ZendadexSubNetworkLink link in graphLinks)
					if (link.From == next)
						feeders[link.To]--;
			}
			SubNetworks.Clear();
			SubNetworks.AddRange(ordered);
		}

		private static ZendadexSubNetworkLink NewLink(int linkType, int from, int to, int receivingNodeId, int wetWellId)
		{
			ZendadexSubNetworkLink link = new ZendadexSubNetworkLink();
			link.LinkType = linkType;
			link.From = from;
			link.To = to;
			link.ReceivingNodeId = receivingNodeId;
			link.WetWellId = wetWellId;
			return link;
		}

		/// <summary>
		/// Gravity pipes that form a closed circuit along their directions, and their nodes.
		/// </summary>
		private void FindGravityLoops(Dictionary<int, int> gravityPartOf)
		{
			Dictionary<int, List<int>> next = new Dictionary<int, List<int>>();
			List<GraphEdge> gravityEdges = new List<GraphEdge>();
			foreach (GraphEdge edge in graph.Edges)
			{
				if (!edge.IsActive || edge.Type != GravityPipe)
					continue;
				if (!gravityPartOf.ContainsKey(edge.Start) || !gravityPartOf.ContainsKey(edge.Stop))
					continue;
				gravityEdges.Add(edge);
				AddArc(next, edge.Start, edge.Stop);
			}
			Dictionary<int, int> component = StronglyConnected(next);
			HashSet<int> nodesInLoops = new HashSet<int>();
			foreach (GraphEdge edge in gravityEdges)
			{
				if (edge.Start == edge.Stop || component[edge.Start] == component[edge.Stop])
				{
					GravityLinksInLoops.Add(edge.Id);
					if (nodesInLoops.Add(edge.Start))
						GravityNodesInLoops.Add(edge.Start);
					if (nodesInLoops.Add(edge.Stop))
						GravityNodesInLoops.Add(edge.Stop);
				}
			}
		}

		/// <summary>
		/// The links of the subnetwork graph that lie on a cycle of subnetworks draining into
		/// each other.
		/// </summary>
		private void FindLoopedGraphLinks(List<ZendadexSubNetworkLink> graphLinks)
		{
			Dictionary<int, List<int>> next = new Dictionary<int, List<int>>();
			foreach (ZendadexSubNetworkLink link in graphLinks)
				AddArc(next, link.From, link.To);
			Dictionary<int, int> component = StronglyConnected(next);
			foreach (ZendadexSubNetworkLink link in graphLinks)
				if (link.From == link.To || component[link.From] == component[link.To])
					LoopedGraphLinks.Add(link);
		}

		private static void AddArc(Dictionary<int, List<int>> next, int from, int to)
		{
			List<int> targets;
			if (!next.TryGetValue(from, out targets))
			{
				targets = new List<int>();
				next.Add(from, targets);
			}
			targets.Add(to);
			if (!next.ContainsKey(to))
				next.Add(to, new List<int>());
		}

		/// <summary>
		/// Tarjan's strongly connected components: each vertex mapped to the number of its
		/// component.
		/// </summary>
		private static Dictionary<int, int> StronglyConnected(Dictionary<int, List<int>> next)
		{
			Dictionary<int, int> index = new Dictionary<int, int>();
			Dictionary<int, int> low = new Dictionary<int, int>();
			Dictionary<int, int> component = new Dictionary<int, int>();
			Stack<int> stack = new Stack<int>();
			HashSet<int> onStack = new HashSet<int>();
			int counter = 0;
			int components = 0;

			foreach (int root in next.Keys)
			{
				if (index.ContainsKey(root))
					continue;
				Stack<KeyValuePair<int, int>> work = new Stack<KeyValuePair<int, int>>();
				work.Push(new KeyValuePair<int, int>(root, 0));
				while (work.Count > 0)
				{
					KeyValuePair<int, int> frame = work.Pop();
					int vertex = frame.Key;
					int position = frame.Value;
					if (position == 0)
					{
						index[vertex] = low[vertex] = counter++;
						stack.Push(vertex);
						onStack.Add(vertex);
					}
					List<int> targets = next[vertex];
					bool descended = false;
					while (position < targets.Count)
					{
						int target = targets[position++];
						if (!index.ContainsKey(target))
						{
							work.Push(new KeyValuePair<int, int>(vertex, position));
							work.Push(new KeyValuePair<int, int>(target, 0));
							descended = true;
							break;
						}
						if (onStack.Contains(target))
							low[vertex] = Math.Min(low[vertex], index[target]);
					}
					if (descended)
						continue;
					if (low[vertex] == index[vertex])
					{
						int member;
						do
						{
							member = stack.Pop();
							onStack.Remove(member);
							component[member] = components;
						} while (member != vertex);
						components++;
					}
					if (work.Count > 0)
					{
						int parent = work.Peek().Key;
						low[parent] = Math.Min(low[parent], low[vertex]);
					}
				}
			}
			return component;
		}
	}
}
