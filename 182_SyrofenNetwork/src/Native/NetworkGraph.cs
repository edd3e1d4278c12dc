using System;
using System.Collections.Generic;

namespace Syrofen.Network.Native
{
	/// <summary>
	/// One vertex of the graph. Data is the vertex record handed over through SetVertexData.
	/// </summary>
	internal sealed class GraphVertex
	{
		public int Id;
		public short Type;
		public bool IsActive;
		public bool IsHidden;
		public IntPtr Data;
	}

	/// <summary>
	/// One edge of the graph, from Start to Stop. Data is the edge record handed over through
	/// SetEdgeData.
	/// </summary>
	internal sealed class GraphEdge
	{
		public int Id;
		public int Start;
		public int Stop;
		public short Type;
		public bool IsActive;
		public bool IsHidden;
		public IntPtr Data;

		public int Other(int vertexId)
		{
			return vertexId == Start ? Stop : Start;
		}
	}

	/// <summary>
	/// The graph behind the native network: vertices and edges by id, each vertex with the edges
	/// that touch it. An edge may name a vertex that is not (yet) in the graph; such edges are
	/// reported by GetLinksMissingNodes and never lead a search anywhere. Hidden elements are left
	/// out of every query until restored; inactive elements stay in the queries but searches do not
	/// pass through inactive edges.
	/// </summary>
	internal sealed class NetworkGraph
	{
		private readonly Dictionary<int, GraphVertex> vertices = new Dictionary<int, GraphVertex>();
		private readonly Dictionary<int, GraphEdge> edges = new Dictionary<int, GraphEdge>();
		private readonly Dictionary<int, List<int>> incidence = new Dictionary<int, List<int>>();

		public void AddVertex(int vertexId, short type, bool isActive)
		{
			GraphVertex vertex;
			if (!vertices.TryGetValue(vertexId, out vertex))
			{
				vertex = new GraphVertex();
				vertex.Id = vertexId;
				vertices.Add(vertexId, vertex);
			}
			vertex.Type = type;
			vertex.IsActive = isActive;
			vertex.IsHidden = false;
		}

		public void AddEdge(int edgeId, int startVertexId, int stopVertexId, short type, bool isActive)
		{
			DeleteEdge(edgeId);
			GraphEdge edge = new GraphEdge();
			edge.Id = edgeId;
			edge.Start = startVertexId;
			edge.Stop = stopVertexId;
			edge.Type = type;
			edge.IsActive = isActive;
			edges.Add(edgeId, edge);
			Incidence(startVertexId).Add(edgeId);
			if (stopVertexId != startVertexId)
				Incidence(stopVertexId).Add(edgeId);
		}

		/// <summary>
		/// Removes the vertex and every edge that touches it.
		/// </summary>
		public void DeleteVertex(int vertexId)
		{
			List<int> touching;
			if (incidence.TryGetValue(vertexId, out touching))
			{
				foreach (int edgeId in touching.ToArray())
					DeleteEdge(edgeId);
				incidence.Remove(vertexId);
			}
			GraphVertex vertex;
			if (vertices.TryGetValue(vertexId, out vertex))
			{
				NativeData.Free(vertex.Data);
				vertices.Remove(vertexId);
			}
		}

		public void DeleteEdge(int edgeId)
		{
			GraphEdge edge;
			if (!edges.TryGetValue(edgeId, out edge))
				return;
			Incidence(edge.Start).Remove(edgeId);
			Incidence(edge.Stop).Remove(edgeId);
			NativeData.FreeEdgeData(edge.Data);
			edges.Remove(edgeId);
		}

		public GraphVertex Vertex(int vertexId)
		{
			GraphVertex vertex;
			return vertices.TryGetValue(vertexId, out vertex) ? vertex : null;
		}

		public GraphEdge Edge(int edgeId)
		{
			GraphEdge edge;
			return edges.TryGetValue(edgeId, out edge) ? edge : null;
		}

		/// <summary>
		/// A vertex that is in the graph and not hidden.
		/// </summary>
		public GraphVertex VisibleVertex(int vertexId)
		{
			GraphVertex vertex = Vertex(vertexId);
			return vertex != null && !vertex.IsHidden ? vertex : null;
		}

		public GraphEdge VisibleEdge(int edgeId)
		{
			GraphEdge edge = Edge(edgeId);
			return edge != null && !edge.IsHidden ? edge : null;
		}

		public void ReverseEdge(int edgeId)
		{
			GraphEdge edge = Edge(edgeId);
			if (edge == null)
				return;
			int start = edge.Start;
			edge.Start = edge.Stop;
			edge.Stop = start;
		}

		/// <summary>
		/// The visible edges that touch the vertex, in the order they were added.
		/// </summary>
		public List<GraphEdge> EdgesOf(int vertexId)
		{
			List<GraphEdge> result = new List<GraphEdge>();
			List<int> touching;
			if (VisibleVertex(vertexId) == null || !incidence.TryGetValue(vertexId, out touching))
				return result;
			foreach (int edgeId in touching)
			{
				GraphEdge edge = VisibleEdge(edgeId);
				if (edge != null)
					result.Add(edge);
			}
			return result;
		}

		public List<int> InEdgesOf(int vertexId)
		{
			List<int> result = new List<int>();
			foreach (GraphEdge edge in EdgesOf(vertexId))
				if (edge.Stop == vertexId)
					result.Add(edge.Id);
			return result;
		}

		public List<int> OutEdgesOf(int vertexId)
		{
			List<int> result = new List<int>();
			foreach (GraphEdge edge in EdgesOf(vertexId))
				if (edge.Start == vertexId)
					result.Add(edge.Id);
			return result;
		}

		public List<int> AllEdgesOf(int vertexId)
		{
			List<int> result = new List<int>();
			foreach (GraphEdge edge in EdgesOf(vertexId))
				result.Add(edge.Id);
			return result;
		}

		public IEnumerable<GraphVertex> Vertices
		{
			get
			{
				foreach (GraphVertex vertex in vertices.Values)
					if (!vertex.IsHidden)
						yield return vertex;
			}
		}

		public IEnumerable<GraphEdge> Edges
		{
			get
			{
				foreach (GraphEdge edge in edges.Values)
					if (!edge.IsHidden)
						yield return edge;
			}
		}

		public int NumberOfVertexes
		{
			get
			{
				int count = 0;
				foreach (GraphVertex vertex in Vertices)
					count++;
				return count;
			}
		}

		public int NumberOfEdges
		{
			get
			{
				int count = 0;
				foreach (GraphEdge edge in Edges)
					count++;
				return count;
			}
		}

		/// <summary>
		/// Vertices with exactly one edge.
		/// </summary>
		public List<int> DeadEndNodes()
		{
			List<int> result = new List<int>();
			foreach (GraphVertex vertex in Vertices)
				if (EdgesOf(vertex.Id).Count == 1)
					result.Add(vertex.Id);
			return result;
		}

		/// <summary>
		/// Vertices with no edge at all.
		/// </summary>
		public List<int> OrphanedNodes()
		{
			List<int> result = new List<int>();
			foreach (GraphVertex vertex in Vertices)
				if (EdgesOf(vertex.Id).Count == 0)
					result.Add(vertex.Id);
			return result;
		}

		/// <summary>
		/// Every edge that joins the same two vertices as another edge, whichever way round.
		/// </summary>
		public List<int> DuplicateLinks()
		{
			Dictionary<long, List<int>> byEnds = new Dictionary<long, List<int>>();
			foreach (GraphEdge edge in Edges)
			{
				int low = Math.Min(edge.Start, edge.Stop);
				int high = Math.Max(edge.Start, edge.Stop);
				long key = ((long)low << 32) | (uint)high;
				List<int> group;
				if (!byEnds.TryGetValue(key, out group))
				{
					group = new List<int>();
					byEnds.Add(key, group);
				}
				group.Add(edge.Id);
			}
			List<int> result = new List<int>();
			foreach (GraphEdge edge in Edges)
			{
				long key = ((long)Math.Min(edge.Start, edge.Stop) << 32) | (uint)Math.Max(edge.Start, edge.Stop);
				if (byEnds[key].Count > 1)
					result.Add(edge.Id);
			}
			return result;
		}

		/// <summary>
		/// Edges whose start or stop vertex is not in the graph.
		/// </summary>
		public List<int> LinksMissingNodes()
		{
			List<int> result = new List<int>();
			foreach (GraphEdge edge in Edges)
				if (Vertex(edge.Start) == null || Vertex(edge.Stop) == null)
					result.Add(edge.Id);
			return result;
		}

		/// <summary>
		/// Frees the vertex and edge records that the network was handed.
		/// </summary>
		public void Clear()
		{
			foreach (GraphVertex vertex in vertices.Values)
				NativeData.Free(vertex.Data);
			foreach (GraphEdge edge in edges.Values)
				NativeData.FreeEdgeData(edge.Data);
			vertices.Clear();
			edges.Clear();
			incidence.Clear();
		}

		public void Print(int index, System.IO.TextWriter writer)
		{
			writer.WriteLine("Network {0}: {1} vertexes, {2} edges", index, NumberOfVertexes, NumberOfEdges);
			foreach (GraphVertex vertex in Vertices)
				writer.WriteLine("  vertex {0} type {1}{2}", vertex.Id, vertex.Type, vertex.IsActive ? "" : " inactive");
			foreach (GraphEdge edge in Edges)
				writer.WriteLine("  edge {0} {1} -> {2} type {3}{4}", edge.Id, edge.Start, edge.Stop, edge.Type, edge.IsActive ? "" : " inactive");
		}

		private List<int> Incidence(int vertexId)
		{
			List<int> touching;
			if (!incidence.TryGetValue(vertexId, out touching))
			{
				touching = new List<int>();
				incidence.Add(vertexId, touching);
			}
			return touching;
		}
	}
}
