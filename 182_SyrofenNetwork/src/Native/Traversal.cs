using System;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Network.Native
{
	/// <summary>
	/// How flow may pass along an edge.
	/// Undirected: either way. EdgeDirection: from start to stop only (gravity networks).
	/// WaterFlow: either way, but a pipe with a check valve only from start to stop.
	/// FlowResults: the way the calculated flow of the edge goes (start to stop when positive).
	/// In every rule but Undirected a vertex whose record names an outgoing edge lets flow leave
	/// only through that edge and never enter through it (pumps, valves and other directed nodes).
	/// </summary>
	internal enum WalkRule
	{
		Undirected,
		EdgeDirection,
		WaterFlow,
		FlowResults
	}

	/// <summary>
	/// A depth or breadth first walk over the active, visible part of the graph, downstream
	/// (with the flow) or upstream (against it), recording reached vertices, tree edges, the other
	/// edges met between reached vertices, and the level of each vertex.
	/// </summary>
	internal sealed unsafe class Traversal
	{
		public WalkRule Rule = WalkRule.Undirected;
		public bool Reverse;
		public IDictionary Flows;
		public bool StoreNonTreeEdges;
		public bool ScanWholeGraph;
		public bool BreadthFirst;
		/// <summary>
		/// A reached vertex for which this answers true is kept but not walked through.
		/// </summary>
		public Predicate<GraphVertex> StopAt;

		public readonly List<int> Vertexes = new List<int>();
		public readonly List<int> TreeEdges = new List<int>();
		public readonly List<int> NonTreeEdges = new List<int>();
		private readonly Dictionary<int, int> levels = new Dictionary<int, int>();
		private readonly HashSet<int> metEdges = new HashSet<int>();
		private NetworkGraph graph;

		public void Run(NetworkGraph graph, int startVertex)
		{
			this.graph = graph;
			Vertexes.Clear();
			TreeEdges.Clear();
			NonTreeEdges.Clear();
			levels.Clear();
			metEdges.Clear();

			if (graph.VisibleVertex(startVertex) != null)
				Walk(startVertex);

			if (ScanWholeGraph)
			{
				foreach (GraphVertex vertex in new List<GraphVertex>(graph.Vertices))
					if (!levels.ContainsKey(vertex.Id))
						Walk(vertex.Id);
			}
		}

		public bool Reached(int vertexId)
		{
			return levels.ContainsKey(vertexId);
		}

		/// <summary>
		/// The level of a reached vertex (0 for the start), -1 for one not reached.
		/// </summary>
		public int Level(int vertexId)
		{
			int level;
			return levels.TryGetValue(vertexId, out level) ? level : -1;
		}

		/// <summary>
		/// Tree edges first, then the other edges met, each once.
		/// </summary>
		public List<int> AllEdges()
		{
			List<int> result = new List<int>(TreeEdges);
			foreach (int edgeId in metEdges)
				if (!TreeEdges.Contains(edgeId))
					result.Add(edgeId);
			return result;
		}

		public List<int> UnreachedVertexes()
		{
			List<int> result = new List<int>();
			foreach (GraphVertex vertex in graph.Vertices)
				if (!levels.ContainsKey(vertex.Id))
					result.Add(vertex.Id);
			return result;
		}

		public List<int> UnmetEdges()
		{
			List<int> result = new List<int>();
			foreach (GraphEdge edge in graph.Edges)
				if (!metEdges.Contains(edge.Id))
					result.Add(edge.Id);
			return result;
		}

		private void Walk(int startVertex)
		{
			LinkedList<int> pending = new LinkedList<int>();
			Dictionary<int, IEnumerator<KeyValuePair<GraphEdge, int>>> open = new Dictionary<int, IEnumerator<KeyValuePair<GraphEdge, int>>>();

			Reach(startVertex, 0);
			pending.AddLast(startVertex);
			open[startVertex] = Steps(startVertex).GetEnumerator();

			while (pending.Count > 0)
			{
				int current = BreadthFirst ? pending.First.Value : pending.Last.Value;
				IEnumerator<KeyValuePair<GraphEdge, int>> steps = open[current];
				if (!steps.MoveNext())
				{
					if (BreadthFirst)
						pending.RemoveFirst();
					else
						pending.RemoveLast();
					open.Remove(current);
					continue;
				}

				GraphEdge edge = steps.Current.Key;
				int far = steps.Current.Value;
				if (metEdges.Contains(edge.Id))
					continue;
				metEdges.Add(edge.Id);

				if (levels.ContainsKey(far))
				{
					if (StoreNonTreeEdges)
						NonTreeEdges.Add(edge.Id);
					continue;
				}

				TreeEdges.Add(edge.Id);
				Reach(far, levels[current] + 1);
				if (StopAt != null && StopAt(graph.Vertex(far)))
					continue;
				pending.AddLast(far);
				open[far] = Steps(far).GetEnumerator();
			}
		}

		private void Reach(int vertexId, int level)
		{
			levels[vertexId] = level;
			Vertexes.Add(vertexId);
		}

		/// <summary>
		/// The edges by which the walk may leave the vertex, with the vertex at their far end.
		/// </summary>
		private IEnumerable<KeyValuePair<GraphEdge, int>> Steps(int vertexId)
		{
			foreach (GraphEdge edge in graph.EdgesOf(vertexId))
			{
				if (!edge.IsActive)
					continue;
				int far = edge.Other(vertexId);
				if (far == vertexId || graph.VisibleVertex(far) == null)
					continue;
				bool passes = Reverse ? CarriesFlow(graph, edge, far, vertexId, Rule, Flows)
					: CarriesFlow(graph, edge, vertexId, far, Rule, Flows);
				if (passes)
					yield return new KeyValuePair<GraphEdge, int>(edge, far);
			}
		}

		/// <summary>
		/// Whether flow can pass along the edge from one of its vertices to the other.
		/// </summary>
		public static bool CarriesFlow(NetworkGraph graph, GraphEdge edge, int from, int to, WalkRule rule, IDictionary flows)
		{
			switch (rule)
			{
				case WalkRule.Undirected:
					return true;
				case WalkRule.EdgeDirection:
					return edge.Start == from && PassesDirectedVertexes(graph, edge, from, to);
				case WalkRule.WaterFlow:
					if (NativeData.HasCheckValve(edge.Data) && edge.Start != from)
						return false;
					return PassesDirectedVertexes(graph, edge, from, to);
				case WalkRule.FlowResults:
					double flow = EdgeValue(flows, edge.Id, 0.0);
					if (flow > 0.0)
						return edge.Start == from;
					if (flow < 0.0)
						return edge.Stop == from;
					return false;
			}
			return false;
		}

		private static bool PassesDirectedVertexes(NetworkGraph graph, GraphEdge edge, int from, int to)
		{
			int leaving = NativeData.OutgoingEdge(graph.Vertex(from).Data);
			if (leaving != 0 && leaving != edge.Id)
				return false;
			int entering = NativeData.OutgoingEdge(graph.Vertex(to).Data);
			if (entering != 0 && entering == edge.Id)
				return false;
			return true;
		}

		/// <summary>
		/// The number stored for the edge in an id-to-value dictionary, or the fallback when the
		/// edge is missing or its value is null.
		/// </summary>
		public static double EdgeValue(IDictionary values, int edgeId, double fallback)
		{
			if (values == null || !values.Contains(edgeId))
				return fallback;
			object value = values[edgeId];
			if (value == null || value is DBNull)
				return fallback;
			return Convert.ToDouble(value);
		}
	}
}
