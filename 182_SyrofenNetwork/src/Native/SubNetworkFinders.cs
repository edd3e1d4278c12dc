/*
 * Offers managed partitioning of a network graph to callers that hold only pointers: one finder
 * splits the graph into connected parts, another into districts of bounded size, and both hand out
 * each part through a native block. SubNetworkParts.Build grows each part breadth first from the
 * lowest-id unassigned active vertex. It then sorts edges into each part's inner or boundary edges
 * and fits a bounding box from coordinates set beforehand. Blocks for parts are made on request
 * and destroyed by the next build, so pointers from an earlier build must not be used after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Syrofen.Network.Native;

/// <summary>
/// Splits the network into its disconnected parts: the sets of vertices joined by active edges.
/// The parts it hands out stay its own.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CDisconnectedSubNetworkFinder
{
	/// <summary>
	/// Resolved to a SubNetworkParts through NativeData each time Target is read.
	/// </summary>
	private IntPtr handle;

	private SubNetworkParts Target
	{
		get { return NativeData.Target<SubNetworkParts>(handle); }
	}

	public static CDisconnectedSubNetworkFinder* Create(CHmiUnmanagedNetwork* network)
	{
		// Nothing is built until BuildDisconnectedSubNetworks runs.
		return (CDisconnectedSubNetworkFinder*)NativeData.Create(new SubNetworkParts(CHmiUnmanagedNetwork.Of(network)));
	}

	/// <summary>
	/// The position of a vertex, for the bounding boxes of the parts.
	/// </summary>
	public void SetNodeCoordinate(int vertexId, double x, double y)
	{
		// Coordinates count in the bounds only if set before building; setting a vertex again
		// replaces its point.
		Target.Coordinates[vertexId] = new KeyValuePair<double, double>(x, y);
	}

	public void BuildDisconnectedSubNetworks()
	{
		Target.BuildDisconnected();
	}

	public int NumOfSubNetwork()
	{
		return Target.Parts.Count;
	}

	public CDisconnectedSubNetwork* GetSubNetwork(int index)
	{
		// Blocks are made lazily for every part up to index and reused on later calls; an index
		// past the last part throws.
		return Target.Block(index);
	}
}

/// <summary>
/// Splits the network into district metered areas of about the target size: by number of nodes
/// for criteria type 0, by the summed weight (length) of their pipes for any other type.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CDMABoundaryFinder
{
	private IntPtr handle;

	private SubNetworkParts Target
	{
		get { return NativeData.Target<SubNetworkParts>(handle); }
	}

	public static CDMABoundaryFinder* Create(CHmiUnmanagedNetwork* network, int criteriaType, double dmaTargetSize)
	{
		SubNetworkParts finder = new SubNetworkParts(CHmiUnmanagedNetwork.Of(network));
		finder.CriteriaType = criteriaType;
		// A target size not above zero gives districts as large as the connected parts.
		finder.TargetSize = dmaTargetSize;
		return (CDMABoundaryFinder*)NativeData.Create(finder);
	}

	public void BuildDMAs()
	{
		Target.BuildDistricts();
	}

	public int NumOfSubNetwork()
	{
		return Target.Parts.Count;
	}

	public CDisconnectedSubNetwork* GetSubNetwork(int index)
	{
		return Target.Block(index);
	}
}

/// <summary>
/// One part found by the disconnected subnetwork or DMA finder.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CDisconnectedSubNetwork
{
	private IntPtr handle;

	internal SubNetworkPart Target
	{
		get { return NativeData.Target<SubNetworkPart>(handle); }
	}

	public int NumOfNodes()
	{
		return Target.Nodes.Count;
	}
}

namespace Syrofen.Network.Native
{
	internal sealed class SubNetworkPart
	{
		public readonly List<int> Nodes = new List<int>();
		public readonly List<int> Edges = new List<int>();
		public readonly List<int> BoundaryEdges = new List<int>();
		public int ColorIndex;
		public double MinX;
		public double MaxX;
		public double MinY;
		public double MaxY;
	}

	internal sealed unsafe class SubNetworkParts
	{
		private readonly NetworkGraph graph;
		public readonly Dictionary<int, KeyValuePair<double, double>> Coordinates = new Dictionary<int, KeyValuePair<double, double>>();
		public readonly List<SubNetworkPart> Parts = new List<SubNetworkPart>();
		/// <summary>
		/// Native blocks for Parts, in the same order; Block fills the list up to the index asked
		/// for.
		/// </summary>
		private readonly List<IntPtr> blocks = new List<IntPtr>();
		public int CriteriaType;
		public double TargetSize;

		public SubNetworkParts(NetworkGraph graph)
		{
			this.graph = graph;
		}

		public CDisconnectedSubNetwork* Block(int index)
		{
			while (blocks.Count <= index)
				blocks.Add((IntPtr)NativeData.Create(Parts[blocks.Count]));
			return (CDisconnectedSubNetwork*)blocks[index];
		}

		/// <summary>
		/// One part for each set of active vertices joined by active edges.
		/// </summary>
		public void BuildDisconnected()
		{
			// With no limit, growth stops only when the part runs out of joined active vertices.
			Build(double.PositiveInfinity);
		}

		public void BuildDistricts()
		{
			Build(TargetSize > 0.0 ? TargetSize : double.PositiveInfinity);
		}

		/// <summary>
		/// Grows parts breadth first from the lowest unassigned vertex until they reach the size
		/// limit or run out of joined vertices.
		/// </summary>
		private void Build(double sizeLimit)
		{
			// Old blocks are destroyed before the parts are replaced.
			foreach (IntPtr block in blocks)
				NativeData.Destroy((void*)block);
			blocks.Clear();
			Parts.Clear();

			List<int> vertexIds = new List<int>();
			foreach (GraphVertex vertex in graph.Vertices)
				if (vertex.IsActive)
					vertexIds.Add(vertex.Id);
			// Ascending ids make seeds, part order and ColorIndex repeatable.
			vertexIds.Sort();

			Dictionary<int, int> partOf = new Dictionary<int, int>();
			foreach (int seed in vertexIds)
			{
				if (partOf.ContainsKey(seed))
					continue;
				SubNetworkPart part = new SubNetworkPart();
				part.ColorIndex = Parts.Count;
				double size = 0.0;
				Queue<int> queue = new Queue<int>();
				partOf[seed] = Parts.Count;
				part.Nodes.Add(seed);
				// With criteria 0 the seed counts as one node; otherwise size is the sum of the
				// weights of the edges through which each added vertex was reached.
				size += CriteriaType == 0 ? 1.0 : 0.0;
				queue.Enqueue(seed);
				// Once size reaches the limit, vertices still queued stay unassigned and can seed
				// later parts. Example: criteria 0 with target 3 stops after the seed and two
				// neighbours.
				while (queue.Count > 0 && size < sizeLimit)
				{
					int vertexId = queue.Dequeue();
					foreach (GraphEdge edge in graph.EdgesOf(vertexId))
					{
						if (!edge.IsActive || size >= sizeLimit)
							continue;
						int far = edge.Other(vertexId);
						GraphVertex farVertex = graph.VisibleVertex(far);
						// Edges leading to vertices that are hidden, inactive or already placed
						// add nothing.
						if (farVertex == null || !farVertex.IsActive || partOf.ContainsKey(far))
							continue;
						partOf[far] = Parts.Count;
						part.Nodes.Add(far);
						size += CriteriaType == 0 ? 1.0 : EdgeWeight(edge);
						queue.Enqueue(far);
					}
				}
				Parts.Add(part);
			}

			foreach (GraphEdge edge in graph.Edges)
			{
				int startPart, stopPart;
				bool hasStart = partOf.TryGetValue(edge.Start, out startPart);
				bool hasStop = partOf.TryGetValue(edge.Stop, out stopPart);
				// An inactive edge inside a part is listed as a boundary edge. An edge between
				// parts, or to an unplaced vertex, goes to the boundary list of each part holding
				// one of its ends, and an edge touching no part is dropped.
				if (hasStart && hasStop && startPart == stopPart)
				{
					if (edge.IsActive)
						Parts[startPart].Edges.Add(edge.Id);
					else
						Parts[startPart].BoundaryEdges.Add(edge.Id);
					continue;
				}
				if (hasStart)
					Parts[startPart].BoundaryEdges.Add(edge.Id);
				if (hasStop)
					Parts[stopPart].BoundaryEdges.Add(edge.Id);
			}

			foreach (SubNetworkPart part in Parts)
				SetBounds(part);
		}

		private static unsafe double EdgeWeight(GraphEdge edge)
		{
			// An edge without data weighs 1.
			return edge.Data == IntPtr.Zero ? 1.0 : ((CIdahoEdgeData*)edge.Data)->weight;
		}

		private void SetBounds(SubNetworkPart part)
		{
			// Nodes without coordinates are skipped; if none have any, the box keeps its initial
			// zeros.
			bool first = true;
			foreach (int nodeId in part.Nodes)
			{
				KeyValuePair<double, double> point;
				if (!Coordinates.TryGetValue(nodeId, out point))
					continue;
				if (first)
				{
					part.MinX = part.MaxX = point.Key;
					part.MinY = part.MaxY = point.Value;
					first = false;
					continue;
				}
				part.MinX = Math.Min(part.MinX, point.Key);
				part.MaxX = Math.Max(part.MaxX, point.Key);
				part.MinY = Math.Min(part.MinY, point.Value);
				part.MaxY = Math.Max(part.MaxY, point.Value);
			}
		}
	}
}
