using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.Dynamic
{
	/// <summary>
	/// The network parser of the dynamic-wave solver, written in C# for the native half that
	/// DWNetworkParser wraps. The builders fill it with nodes, edges (source to target as drawn)
	/// and pump links; ParseNetwork then splits each connected sub-network into branches and loops:
	/// <list type="bullet">
	/// <item>Each sub-network drains to its outfalls. A sub-network without an outfall drains to its
	/// first storage node, which is converted to an outfall for it (the branch that ends there is a
	/// storage outlet branch, a lone storage node a single storage node branch). A sub-network with
	/// neither is flagged: its nodes and edges are isolated and the parse fails.</item>
	/// <item>A spanning tree is grown upstream from those ends, following edges drawn towards the
	/// node first and reversing an edge only where no drawn direction reaches the rest. Edges left
	/// out of the tree are loops of one edge, run in their drawn direction.</item>
	/// <item>Branch 1 runs from the farthest upstream node to the first end (the longest path in
	/// edges, or in length when the longest branch is asked for); at each of its nodes the other
	/// upstream paths become tributary branches that end at that node, numbered in breadth-first
	/// order after it. Loops are numbered after the branches.</item>
	/// <item>Sections are numbered from 1 along each branch: the first and middle nodes take two
	/// (a pump section, a wet well and a cross section between channels one), the last node one, or
	/// two at the end of a storage outlet branch. Positions run along the edges' lengths until the
	/// input writers set them.</item>
	/// </list>
	/// Pump links join no sub-networks; they only refer to the branches of their two nodes.
	/// </summary>
	internal class CFLDNetworkParser
	{
		// Node and edge type codes as the network builders send them (NodeTypeEnum, LinkTypeEnum).
		private const short NodeManhole = 0;
		private const short NodeOutfall = 1;
		private const short NodeStorageUnit = 2;
		private const short NodeCrossSection = 3;
		private const short NodePumpSection = 4;
		private const short EdgeNaturalChannel = 4;
		private const short EdgePondDownstreamNaturalChannel = 5;

		private sealed class Node
		{
			internal int Id;
			internal int Order;
			internal double X;
			internal double Y;
			internal short Type;
			internal bool IsStorage;
			internal bool IsPond;
			internal readonly List<Edge> Edges = new List<Edge>();
			internal readonly List<Node> Children = new List<Node>();
			internal bool Claimed;
			internal bool Isolated;
			internal Edge ParentEdge;
			internal Node MainChild;
			internal double Reach;
			internal CBranch Branch;
			internal int IndexInBranch;
			internal int UpSection;
			internal double DownStreamSectionPosition;
			internal bool ConvertedToOutfall;

			internal bool IsStorageType { get { return IsStorage || Type == NodeStorageUnit; } }
		}

		private sealed class Edge
		{
			internal int Id;
			internal int SourceId;
			internal int TargetId;
			internal short Type;
			internal double Length = double.NaN;
			internal Node Source;
			internal Node Target;
			internal CBranch Branch;
			internal bool DirectionSameAsUI;
			internal int UpSection;
			internal double FirstSectionPosition;
			internal double SecondSectionPosition;

			internal bool IsPlaced { get { return Source != null && Target != null && Source != Target; } }
			internal Node Other(Node node) { return node == Source ? Target : Source; }
		}

		private readonly Dictionary<int, Node> nodes = new Dictionary<int, Node>();
		private readonly List<Node> nodeOrder = new List<Node>();
		private readonly Dictionary<int, Edge> edges = new Dictionary<int, Edge>();
		private readonly List<Edge> edgeOrder = new List<Edge>();
		private readonly List<CPumpLink> pumpLinks = new List<CPumpLink>();
		private readonly List<int> gutterIds = new List<int>();
		private readonly List<bool> gutterDirections = new List<bool>();
		private readonly List<CBranch> branches = new List<CBranch>();
		private readonly List<CBranch> loops = new List<CBranch>();
		private readonly List<int> isolatedNodeIds = new List<int>();
		private readonly List<int> isolatedEdgeIds = new List<int>();
		private readonly List<int> removedOutfallIds = new List<int>();
		private bool findLongestBranch;

		#region Building the network

		public void AddNode(int nodeID, double xPosition, double yPosition, short nodeType)
		{
			Node node;
			if (!nodes.TryGetValue(nodeID, out node))
			{
				node = new Node { Id = nodeID, Order = nodeOrder.Count };
				nodes.Add(nodeID, node);
				nodeOrder.Add(node);
			}
			node.X = xPosition;
			node.Y = yPosition;
			node.Type = nodeType;
		}

		public void SetNodeIsPondType(int nodeID, bool isPond)
		{
			Node node;
			if (nodes.TryGetValue(nodeID, out node))
				node.IsPond = isPond;
		}

		public void SetNodeStorageType(int nodeId)
		{
			Node node;
			if (nodes.TryGetValue(nodeId, out node))
				node.IsStorage = true;
		}

		public void AddEdge(int edgeID, int sourceNodeID, double elevationInSource, int targetNodeID, double elevationInTarget,
			double size, short edgeType, double length)
		{
			AddEdge(edgeID, sourceNodeID, elevationInSource, targetNodeID, elevationInTarget, size, edgeType);
			edges[edgeID].Length = length;
		}

		/// <summary>
		/// Without a length the edge is as long as the straight line between its nodes.
		/// </summary>
		public void AddEdge(int edgeID, int sourceNodeID, double elevationInSource, int targetNodeID, double elevationInTarget,
			double size, short edgeType)
		{
			Edge edge;
			if (!edges.TryGetValue(edgeID, out edge))
			{
				edge = new Edge { Id = edgeID };
				edges.Add(edgeID, edge);
				edgeOrder.Add(edge);
			}
			edge.SourceId = sourceNodeID;
			edge.TargetId = targetNodeID;
			edge.Type = edgeType;
			edge.Length = double.NaN;
		}

		public void AddPumpLink(int pumpID, int upStreamNodeID, int downStreamNodeID)
		{
			pumpLinks.Add(new CPumpLink(this, pumpID, upStreamNodeID, downStreamNodeID));
		}

		public void AddGutterLinkIDDirection(int gutterID, bool gutterDirectionSameAsUI)
		{
			gutterIds.Add(gutterID);
			gutterDirections.Add(gutterDirectionSameAsUI);
		}

		#endregion

		#region Parsing

		/// <summary>
		/// Returns false when a sub-network has no outfall or storage node to drain to, when an edge
		/// misses a node or joins a node to itself, or when there is no branch at all.
		/// </summary>
		public bool ParseNetwork(bool findLongestBranch)
		{
			this.findLongestBranch = findLongestBranch;
			Reset();

			for (int i = 0; i < nodeOrder.Count; i++)
			{
				Node start = nodeOrder[i];
				if (start.Claimed || start.Isolated)
					continue;
				List<Node> component = CollectSubNetwork(start);
				if (component.Count == 1 && start.Edges.Count == 0)
				{
					ParseLoneNode(start);
					continue;
				}

				List<Node> ends = component.FindAll(node => node.Type == NodeOutfall);
				if (ends.Count == 0)
				{
					Node storage = component.Find(node => node.IsStorageType);
					if (storage == null)
					{
						foreach (Node node in component)
						{
							node.Isolated = true;
							isolatedNodeIds.Add(node.Id);
						}
						continue;
					}
					storage.ConvertedToOutfall = true;
					ends.Add(storage);
				}
				ChooseMainChildren(GrowTree(ends));
				MakeBranches(ends);
			}

			foreach (Edge edge in edgeOrder)
			{
				if (!edge.IsPlaced || edge.Source.Isolated)
					isolatedEdgeIds.Add(edge.Id);
				else if (edge.Branch == null)
					MakeLoop(edge);
			}
			return branches.Count > 0 && isolatedNodeIds.Count == 0 && isolatedEdgeIds.Count == 0;
		}

		private void Reset()
		{
			branches.Clear();
			loops.Clear();
			isolatedNodeIds.Clear();
			isolatedEdgeIds.Clear();
			removedOutfallIds.Clear();
			foreach (Node node in nodeOrder)
			{
				node.Edges.Clear();
				node.Children.Clear();
				node.Claimed = false;
				node.Isolated = false;
				node.ParentEdge = null;
				node.MainChild = null;
				node.Branch = null;
				node.IndexInBranch = -1;
				node.UpSection = 0;
				node.DownStreamSectionPosition = 0.0;
				node.ConvertedToOutfall = false;
			}
			foreach (Edge edge in edgeOrder)
			{
				nodes.TryGetValue(edge.SourceId, out edge.Source);
				nodes.TryGetValue(edge.TargetId, out edge.Target);
				edge.Branch = null;
				edge.DirectionSameAsUI = true;
				edge.UpSection = 0;
				edge.FirstSectionPosition = 0.0;
				edge.SecondSectionPosition = 0.0;
				if (edge.IsPlaced)
				{
					edge.Source.Edges.Add(edge);
					edge.Target.Edges.Add(edge);
				}
			}
		}

		/// <summary>
		/// The nodes joined to start by edges, in the order they were added.
		/// </summary>
		private static List<Node> CollectSubNetwork(Node start)
		{
			List<Node> component = new List<Node>();
			HashSet<Node> seen = new HashSet<Node> { start };
			Stack<Node> stack = new Stack<Node>();
			stack.Push(start);
			while (stack.Count > 0)
			{
				Node node = stack.Pop();
				component.Add(node);
				foreach (Edge edge in node.Edges)
				{
					Node other = edge.Other(node);
					if (seen.Add(other))
						stack.Push(other);
				}
			}
			component.Sort((a, b) => a.Order.CompareTo(b.Order));
			return component;
		}

		/// <summary>
		/// An outfall alone is removed, a storage node alone is a branch of its own, and any other
		/// node alone is isolated.
		/// </summary>
		private void ParseLoneNode(Node node)
		{
			if (node.Type == NodeOutfall)
			{
				removedOutfallIds.Add(node.Id);
				node.Claimed = true;
			}
			else if (node.IsStorageType)
			{
				node.Claimed = true;
				node.ConvertedToOutfall = true;
				CBranch branch = NewBranch();
				branch.IsSingleStorageNodeBranch = true;
				branch.NumberOfSections = 2;
				branch.NodeIds.Add(node.Id);
				node.Branch = branch;
				node.IndexInBranch = 0;
				node.UpSection = 1;
			}
			else
			{
				node.Isolated = true;
				isolatedNodeIds.Add(node.Id);
			}
		}

		/// <summary>
		/// Claims the sub-network upstream from its ends and returns the nodes in claim order.
		/// </summary>
		private static List<Node> GrowTree(List<Node> ends)
		{
			List<Node> claimed = new List<Node>();
			Queue<Node> drawnDirection = new Queue<Node>();
			Queue<KeyValuePair<Node, Edge>> reversed = new Queue<KeyValuePair<Node, Edge>>();
			foreach (Node end in ends)
			{
				end.Claimed = true;
				claimed.Add(end);
				drawnDirection.Enqueue(end);
			}
			while (true)
			{
				while (drawnDirection.Count > 0)
				{
					Node node = drawnDirection.Dequeue();
					foreach (Edge edge in node.Edges)
					{
						Node other = edge.Other(node);
						if (other.Claimed)
							continue;
						if (edge.Target == node)
							Claim(other, node, edge, claimed, drawnDirection);
						else
							reversed.Enqueue(new KeyValuePair<Node, Edge>(node, edge));
					}
				}
				bool grown = false;
				while (!grown && reversed.Count > 0)
				{
					KeyValuePair<Node, Edge> candidate = reversed.Dequeue();
					Node other = candidate.Value.Other(candidate.Key);
					if (!other.Claimed)
					{
						Claim(other, candidate.Key, candidate.Value, claimed, drawnDirection);
						grown = true;
					}
				}
				if (!grown)
					return claimed;
			}
		}

		private static void Claim(Node node, Node downstream, Edge edge, List<Node> claimed, Queue<Node> queue)
		{
			node.Claimed = true;
			node.ParentEdge = edge;
			downstream.Children.Add(node);
			claimed.Add(node);
			queue.Enqueue(node);
		}

		/// <summary>
		/// At each node the upstream path that reaches farthest goes on in the node's branch; the
		/// first such path wins a tie.
		/// </summary>
		private void ChooseMainChildren(List<Node> claimed)
		{
			for (int i = claimed.Count - 1; i >= 0; i--)
			{
				Node node = claimed[i];
				node.Reach = 0.0;
				foreach (Node child in node.Children)
				{
					double reach = child.Reach + (findLongestBranch ? EdgeLength(child.ParentEdge) : 1.0);
					if (node.MainChild == null || reach > node.Reach)
					{
						node.MainChild = child;
						node.Reach = reach;
					}
				}
			}
		}

		private void MakeBranches(List<Node> ends)
		{
			Queue<List<Node>> queue = new Queue<List<Node>>();
			foreach (Node end in ends)
				queue.Enqueue(MakeBranch(end, null));
			while (queue.Count > 0)
			{
				foreach (Node node in queue.Dequeue())
				{
					foreach (Node child in node.Children)
					{
						if (child != node.MainChild)
							queue.Enqueue(MakeBranch(child, node));
					}
				}
			}
		}

		/// <summary>
		/// Makes the branch that starts at the farthest node upstream of first and runs down through
		/// first, to the junction where it joins its downstream branch (none for an end). Returns the
		/// nodes it owns.
		/// </summary>
		private List<Node> MakeBranch(Node first, Node junction)
		{
			List<Node> owned = new List<Node>();
			for (Node node = first; node != null; node = node.MainChild)
				owned.Add(node);
			owned.Reverse();

			CBranch branch = NewBranch();
			branch.IsStorageOutletBranch = junction == null && first.ConvertedToOutfall;
			List<Node> path = new List<Node>(owned);
			if (junction != null)
			{
				path.Add(junction);
				branch.DownStreamBranchNumber = junction.Branch.Number;
				branch.DownStreamUpSectionNumber = junction.UpSection;
			}
			List<Edge> pathEdges = new List<Edge>();
			for (int i = 0; i < path.Count; i++)
			{
				if (i < owned.Count)
				{
					path[i].Branch = branch;
					path[i].IndexInBranch = i;
				}
				if (i > 0)
				{
					Edge edge = path[i - 1].ParentEdge;
					edge.DirectionSameAsUI = edge.Source == path[i - 1];
					pathEdges.Add(edge);
				}
			}
			NumberSections(branch, path, pathEdges);
			return owned;
		}

		/// <summary>
		/// A loop of one edge, from the edge's source to its target.
		/// </summary>
		private void MakeLoop(Edge edge)
		{
			CBranch loop = new CBranch();
			loops.Add(loop);
			loop.Number = branches.Count + loops.Count;
			loop.UpStreamBranchNumber = edge.Source.Branch.Number;
			loop.UpStreamUpSectionNumber = edge.Source.UpSection;
			loop.DownStreamBranchNumber = edge.Target.Branch.Number;
			loop.DownStreamUpSectionNumber = edge.Target.UpSection;
			loop.NodeIds.Add(edge.Source.Id);
			loop.NodeIds.Add(edge.Target.Id);
			loop.EdgeIds.Add(edge.Id);
			loop.NumberOfSections = 2;
			edge.Branch = loop;
			edge.DirectionSameAsUI = true;
			edge.UpSection = 1;
			edge.SecondSectionPosition = EdgeLength(edge);
		}

		private CBranch NewBranch()
		{
			CBranch branch = new CBranch();
			branches.Add(branch);
			branch.Number = branches.Count;
			return branch;
		}

		/// <summary>
		/// Numbers the sections of a branch and places its nodes and edges along it.
		/// </summary>
		private void NumberSections(CBranch branch, List<Node> path, List<Edge> pathEdges)
		{
			int section = 1;
			double position = 0.0;
			for (int i = 0; i < path.Count; i++)
			{
				Node node = path[i];
				Edge previous = i > 0 ? pathEdges[i - 1] : null;
				Edge next = i < pathEdges.Count ? pathEdges[i] : null;
				branch.NodeIds.Add(node.Id);
				if (previous != null)
					previous.SecondSectionPosition = position;
				if (node.Branch == branch)
				{
					node.UpSection = section;
					node.DownStreamSectionPosition = position;
				}
				int rows = next == null ? (branch.IsStorageOutletBranch ? 2 : 1) : SectionRows(node, previous, next);
				if (next != null)
				{
					branch.EdgeIds.Add(next.Id);
					next.Branch = branch;
					next.UpSection = section + rows - 1;
					next.FirstSectionPosition = position;
					position += EdgeLength(next);
				}
				section += rows;
			}
			branch.NumberOfSections = section - 1;
		}

		private static int SectionRows(Node node, Edge previous, Edge next)
		{
			if (node.Type == NodeCrossSection)
				return IsChannel(next) && (previous == null || IsChannel(previous)) ? 1 : 2;
			if (node.Type == NodePumpSection || (node.Type == NodeStorageUnit && !node.IsPond))
				return 1;
			return 2;
		}

		private static bool IsChannel(Edge edge)
		{
			return edge.Type == EdgeNaturalChannel || edge.Type == EdgePondDownstreamNaturalChannel;
		}

		private static double EdgeLength(Edge edge)
		{
			if (!double.IsNaN(edge.Length))
				return edge.Length;
			double dx = edge.Target.X - edge.Source.X;
			double dy = edge.Target.Y - edge.Source.Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		#endregion

		#region Results

		public int get_NumberOfBranches() { return branches.Count; }
		public int get_NumberOfLoops() { return loops.Count; }
		public CBranch GetBranch(int index) { return branches[index]; }
		public CBranch GetLoop(int index) { return loops[index]; }
		public bool ContainsLoop() { return loops.Count > 0; }
		public int get_NumberOfNodes() { return nodeOrder.Count; }
		public int get_NumberOfLinks() { return edgeOrder.Count; }
		public int get_NumberOfPumpLinks() { return pumpLinks.Count; }
		public CPumpLink GetPumpLink(int index) { return pumpLinks[index]; }
		public int get_NumberOfGutters() { return gutterIds.Count; }
		public int GetGutterLinkID(int index) { return gutterIds[index]; }
		public bool GetGutterDirectionSameAsUI(int index) { return gutterDirections[index]; }
		public int get_NumberOfIsolatedNodes() { return isolatedNodeIds.Count; }
		public int get_NumberOfIsolatedEdges() { return isolatedEdgeIds.Count; }
		public int GetIsolatedNodeId(int index) { return isolatedNodeIds[index]; }
		public int GetIsolatedEdgeId(int index) { return isolatedEdgeIds[index]; }
		public int get_NumberOfRemovedOutfalls() { return removedOutfallIds.Count; }
		public int GetRemovedOutfallID(int index) { return removedOutfallIds[index]; }

		/// <summary>
		/// The number of the branch or loop that owns the node: a branch owns all its nodes but the
		/// junction it ends at. 0 for a node on none.
		/// </summary>
		public int GetBranchNumberOfNode(int nodeID)
		{
			Node node = FindNode(nodeID);
			return node != null && node.Branch != null ? node.Branch.Number : 0;
		}

		public int GetNodeIndexInBranch(int nodeID)
		{
			Node node = FindNode(nodeID);
			return node != null && node.Branch != null ? node.IndexInBranch : -1;
		}

		/// <summary>
		/// The first section of the node in the branch that owns it.
		/// </summary>
		public int GetNodeUpStreamSectionNumber(int nodeID)
		{
			Node node = FindNode(nodeID);
			return node != null ? node.UpSection : 0;
		}

		public double GetNodeDownStreamSectionPosition(int nodeID)
		{
			Node node = FindNode(nodeID);
			return node != null ? node.DownStreamSectionPosition : 0.0;
		}

		public void SetNodeDownStreamSectionPosition(int nodeID, double downStreamSectionPosition)
		{
			Node node = FindNode(nodeID);
			if (node != null)
				node.DownStreamSectionPosition = downStreamSectionPosition;
		}

		public int GetBranchNumberOfPipe(int pipeID)
		{
			Edge edge = FindEdge(pipeID);
			return edge != null && edge.Branch != null ? edge.Branch.Number : 0;
		}

		/// <summary>
		/// The section where the link leaves its upstream node; the next one is where it ends.
		/// </summary>
		public int GetLinkUpStreamSectionNumber(int linkID)
		{
			Edge edge = FindEdge(linkID);
			return edge != null ? edge.UpSection : 0;
		}

		public double GetFirstSectionPosition(int pipeID)
		{
			Edge edge = FindEdge(pipeID);
			return edge != null ? edge.FirstSectionPosition : 0.0;
		}

		public double GetSecondSectionPosition(int pipeID)
		{
			Edge edge = FindEdge(pipeID);
			return edge != null ? edge.SecondSectionPosition : 0.0;
		}

		public void SetFirstSectionPosition(int pipeID, double firstSectionPosition)
		{
			Edge edge = FindEdge(pipeID);
			if (edge != null)
				edge.FirstSectionPosition = firstSectionPosition;
		}

		public void SetSecondSectionPosition(int pipeID, double secondSectionPosition)
		{
			Edge edge = FindEdge(pipeID);
			if (edge != null)
				edge.SecondSectionPosition = secondSectionPosition;
		}

		/// <summary>
		/// Whether the link runs in its branch or loop from its drawn source to its drawn target.
		/// </summary>
		public bool GetParserDirectionSameAsUI(int linkId)
		{
			Edge edge = FindEdge(linkId);
			return edge == null || edge.DirectionSameAsUI;
		}

		public bool GetNodeIsManholeOrStorageType(int nodeId)
		{
			Node node = FindNode(nodeId);
			return node != null && (node.Type == NodeManhole || node.IsStorageType);
		}

		public bool GetNodeIsOutfallType(int nodeId)
		{
			Node node = FindNode(nodeId);
			return node != null && node.Type == NodeOutfall;
		}

		/// <summary>
		/// True for the storage node that a sub-network without an outfall was made to drain to.
		/// </summary>
		public bool GetNodeIsConvertedToOutfall(int nodeId)
		{
			Node node = FindNode(nodeId);
			return node != null && node.ConvertedToOutfall;
		}

		public bool GetNodeIsPump(int nodeId)
		{
			Node node = FindNode(nodeId);
			return node != null && node.Type == NodePumpSection;
		}

		private Node FindNode(int nodeId)
		{
			Node node;
			nodes.TryGetValue(nodeId, out node);
			return node;
		}

		private Edge FindEdge(int edgeId)
		{
			Edge edge;
			edges.TryGetValue(edgeId, out edge);
			return edge;
		}

		#endregion
	}
}
