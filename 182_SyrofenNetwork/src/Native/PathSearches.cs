using System;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Network.Native
{
	/// <summary>
	/// Least-cost paths by Dijkstra's method over the active, visible part of the graph. Edge
	/// costs come from the weight dictionary (edge id to number); once weights are given, an edge
	/// without a weight is not used. Without weights every edge costs 1.
	/// </summary>
	internal class ShortestPath
	{
		public readonly NetworkGraph Graph;
		public WalkRule Rule;
		public bool Reverse;
		public IDictionary Weights;

		protected readonly List<int> pathVertexes = new List<int>();
		protected readonly List<int> pathEdges = new List<int>();
		protected bool found;

		private readonly Dictionary<int, double> distances = new Dictionary<int, double>();
		private readonly Dictionary<int, GraphEdge> reachedBy = new Dictionary<int, GraphEdge>();
		private int reachedTarget;

		public ShortestPath(NetworkGraph graph, WalkRule rule)
		{
			Graph = graph;
			Rule = rule;
		}

		public int Source;
		public int Target;

		public bool PathFound
		{
			get { return found; }
		}

		public List<int> PathVertexes
		{
			get { return pathVertexes; }
		}

		/// <summary>
		/// The path edges, leaving out the edges that stand for no model element (id 0 or less)
		/// when asked.
		/// </summary>
		public List<int> PathEdges(bool removeNonDomainEdges)
		{
			List<int> result = new List<int>();
			foreach (int edgeId in pathEdges)
				if (!removeNonDomainEdges || edgeId > 0)
					result.Add(edgeId);
			return result;
		}

		public void SetWeight(IDictionary weights)
		{
			Weights = weights;
		}

		public void SetWeight(IList edgeIds, IList weights)
		{
			Hashtable table = new Hashtable(edgeIds.Count);
			for (int i = 0; i < edgeIds.Count; i++)
				table[edgeIds[i]] = weights[i];
			Weights = table;
		}

		public void SetAllWeightTo1()
		{
			Weights = null;
		}

		/// <summary>
		/// Both ends must be vertices of the graph.
		/// </summary>
		public bool CheckData()
		{
			return Graph.VisibleVertex(Source) != null && Graph.VisibleVertex(Target) != null;
		}

		public void Reset()
		{
			found = false;
			pathVertexes.Clear();
			pathEdges.Clear();
			distances.Clear();
			reachedBy.Clear();
		}

		/// <summary>
		/// Runs from Source until Target is settled. With useRule false the search ignores
		/// directions.
		/// </summary>
		public void Run(bool useRule)
		{
			WalkRule rule = Rule;
			if (!useRule)
				Rule = WalkRule.Undirected;
			try
			{
				int target = Target;
				RunFrom(Source, delegate(GraphVertex vertex) { return vertex.Id == target; });
			}
			finally
			{
				Rule = rule;
			}
		}

		/// <summary>
		/// Dijkstra from the start until a settled vertex satisfies isGoal; the goal reached is
		/// kept for PostProcessing.
		/// </summary>
		protected void RunFrom(int start, Predicate<GraphVertex> isGoal)
		{
			Reset();
			if (Graph.VisibleVertex(start) == null)
				return;

			SortedSet<KeyValuePair<double, int>> queue = new SortedSet<KeyValuePair<double, int>>(QueueOrder.Instance);
			HashSet<int> settled = new HashSet<int>();
			distances[start] = 0.0;
			queue.Add(new KeyValuePair<double, int>(0.0, start));

			while (queue.Count > 0)
			{
				KeyValuePair<double, int> next = queue.Min;
				queue.Remove(next);
				int vertexId = next.Value;
				if (!settled.Add(vertexId))
					continue;
				if (isGoal(Graph.Vertex(vertexId)))
				{
					found = true;
					reachedTarget = vertexId;
					return;
				}

				foreach (GraphEdge edge in Graph.EdgesOf(vertexId))
				{
					if (!edge.IsActive)
						continue;
					int far = edge.Other(vertexId);
					if (far == vertexId || settled.Contains(far) || Graph.VisibleVertex(far) == null)
						continue;
					bool passes = Reverse ? Traversal.CarriesFlow(Graph, edge, far, vertexId, Rule, null)
						: Traversal.CarriesFlow(Graph, edge, vertexId, far, Rule, null);
					if (!passes)
						continue;
					double weight = Traversal.EdgeValue(Weights, edge.Id, double.NaN);
					if (Weights == null)
						weight = 1.0;
					else if (double.IsNaN(weight))
						continue;

					double distance = next.Key + weight;
					double known;
					if (!distances.TryGetValue(far, out known) || distance < known)
					{
						if (distances.ContainsKey(far))
							queue.Remove(new KeyValuePair<double, int>(known, far));
						distances[far] = distance;
						reachedBy[far] = edge;
						queue.Add(new KeyValuePair<double, int>(distance, far));
					}
				}
			}
		}

		/// <summary>
		/// Builds the path lists from the last run, from the start to the goal.
		/// </summary>
		public void PostProcessing()
		{
			pathVertexes.Clear();
			pathEdges.Clear();
			if (!found)
				return;
			int vertexId = reachedTarget;
			pathVertexes.Add(vertexId);
			GraphEdge edge;
			while (reachedBy.TryGetValue(vertexId, out edge))
			{
				pathEdges.Add(edge.Id);
				vertexId = edge.Other(vertexId);
				pathVertexes.Add(vertexId);
			}
			pathVertexes.Reverse();
			pathEdges.Reverse();
		}

		private sealed class QueueOrder : IComparer<KeyValuePair<double, int>>
		{
			public static readonly QueueOrder Instance = new QueueOrder();

			public int Compare(KeyValuePair<double, int> x, KeyValuePair<double, int> y)
			{
				int order = x.Key.CompareTo(y.Key);
				return order != 0 ? order : x.Value.CompareTo(y.Value);
			}
		}
	}

	/// <summary>
	/// The least-cost path from the start vertex to the nearest other vertex of a given type,
	/// in any direction, downstream or upstream.
	/// </summary>
	internal sealed class NearestElementOfTypeSearch : ShortestPath
	{
		public int SearchNodeType;

		public NearestElementOfTypeSearch(NetworkGraph graph, WalkRule rule, bool reverse) : base(graph, rule)
		{
			Reverse = reverse;
		}

		public void Run()
		{
			int start = Source;
			int type = SearchNodeType;
			RunFrom(start, delegate(GraphVertex vertex) { return vertex.Id != start && vertex.Type == type; });
			PostProcessing();
		}
	}

	/// <summary>
	/// A trace from one vertex, downstream or upstream by the walk rule. The result is every
	/// vertex reached, the start included, and every edge passed.
	/// </summary>
	internal sealed class TraceSearch
	{
		public readonly Traversal Walk = new Traversal();
		public int StartVertex;

		public TraceSearch(WalkRule rule, bool reverse)
		{
			Walk.Rule = rule;
			Walk.Reverse = reverse;
			Walk.StoreNonTreeEdges = true;
		}

		public void Run(NetworkGraph graph)
		{
			Walk.Run(graph, StartVertex);
		}

		public List<int> Vertexes
		{
			get { return Walk.Vertexes; }
		}

		public List<int> Edges
		{
			get { return Walk.AllEdges(); }
		}
	}
}
