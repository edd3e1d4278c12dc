/*
 * Cuts a network graph into segments and answers segment queries for callers that hold only
 * pointers. Load splits each active non-closable edge into pieces at its valves, and sorts active
 * vertices into plain and closable nodes. Grow then floods from an unassigned piece or node
 * through shared plain nodes, stopping at valves, closable nodes and closable pipes.
 * FindIsolationLinks turns each valve, closable pipe or closable node that lies between segments
 * into links, which Color, FindOutageSet and the merging in SelectFor read. Segment indexes are
 * positions in Segments and are stored in two lookup maps, so every step after Load relies on that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Syrofen.Network.Native;

/// <summary>
/// Divides a water network into segments: the parts that closing isolation valves, closable
/// pipes and closable nodes cut it into. A pipe with valves along it (a divisible pipe) is cut
/// into pieces at its valves; each piece, and each node, belongs to one segment.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CSegmentFinder
{
	/// <summary>
	/// Resolved to a managed SegmentFinder through NativeData; Init must run on the block before
	/// any other entry point uses it.
	/// </summary>
	private IntPtr handle;

	internal static SegmentFinder Of(CSegmentFinder* finder)
	{
		return NativeData.Target<SegmentFinder>(finder);
	}

	/// <summary>
	/// Attaches a new finder over the managed graph of the network to the caller's block and
	/// returns the same pointer; nothing is loaded until a later call needs it.
	/// </summary>
	public static CSegmentFinder* Init(CSegmentFinder* block, CHmiUnmanagedNetwork* network)
	{
		NativeData.Attach(block, new SegmentFinder(CHmiUnmanagedNetwork.Of(network)));
		return block;
	}

	/// <summary>
	/// Always reloads and creates every segment. It then finds links when either flag is set, finds
	/// outage sets for all segments when findOutageSet is set, and colors when
	/// createSegmentationGraph is set; Result ends up holding all segments.
	/// </summary>
	public static void CreateAllSegments(CSegmentFinder* finder, bool findOutageSet, bool createSegmentationGraph)
	{
		Of(finder).CreateAll(findOutageSet, createSegmentationGraph);
	}

	/// <summary>
	/// Creates the segments not created yet.
	/// </summary>
	public static void CreateAllSegments(CSegmentFinder* finder)
	{
		// Keeps the segments already made, and loads first only if nothing was loaded or the valve
		// setting changed since.
		Of(finder).CreateRemaining();
	}

	public static void LoadPipeValveInfo(CSegmentFinder* finder) { Of(finder).Load(); }
	public static void Restart(CSegmentFinder* finder) { Of(finder).Restart(); }
	public static bool FindNext(CSegmentFinder* finder) { return Of(finder).FindNext(); }
	/// <summary>
	/// Same as Restart: only the cursor goes back; segments already made are kept.
	/// </summary>
	public static void ClearIndex(CSegmentFinder* finder) { Of(finder).Restart(); }
	/// <summary>
	/// Same as the CreateAllSegments overload that takes only the finder.
	/// </summary>
	public static void FindBoundaryPointsForOpenClosedValves(CSegmentFinder* finder) { Of(finder).CreateRemaining(); }
	public static void AugmentSegmentsWithClosedPipes(CSegmentFinder* finder) { Of(finder).AddClosableElements(); }
	public static void AugmentSegmentsWithIsolationValves(CSegmentFinder* finder) { Of(finder).AddIsolationValves(); }
	/// <summary>
	/// Counts every segment made, not only the ones in Result.
	/// </summary>
	public static int GetNumberOfSegments(CSegmentFinder* finder) { return Of(finder).Segments.Count; }
	public static void RestartOutageSet(CSegmentFinder* finder) { Of(finder).RestartOutageSet(); }
	public static bool FindNextOutageSet(CSegmentFinder* finder) { return Of(finder).FindNextOutageSet(); }
	public static void FindSegmentIsolationLinks(CSegmentFinder* finder) { Of(finder).FindIsolationLinks(true); }
	public static void FindSegmentIsolationLinksWithoutValves(CSegmentFinder* finder) { Of(finder).FindIsolationLinks(false); }
	/// <summary>
	/// Uses Links as they stand, so before any link search every segment gets color 0 and the count
	/// is 1, or 0 with no segments.
	/// </summary>
	public static short GetColorOfSegmentationGraph(CSegmentFinder* finder) { return Of(finder).Color(); }
	/// <summary>
	/// Only copies every segment into Result; findOutageSet is not read.
	/// </summary>
	public static void FixupSegmentNodeIdentifiers(CSegmentFinder* finder, bool findOutageSet) { Of(finder).SelectAll(); }
	/// <summary>
	/// A change of setting marks the data for reloading; with valves ignored, every non-closable
	/// pipe is one whole piece.
	/// </summary>
	public static void IgnoreValves(CSegmentFinder* finder) { Of(finder).SetIgnoreValves(true); }
	public static void ConsiderValves(CSegmentFinder* finder) { Of(finder).SetIgnoreValves(false); }
	/// <summary>
	/// Share of pieces and nodes already in a segment, in whole percent.
	/// </summary>
	public static int PercentageSegmentDone(CSegmentFinder* finder) { return Of(finder).PercentageDone(); }

	/// <summary>
	/// Reloads and rebuilds all segments and links, then puts into Result the node's segment, or,
	/// for a closable node, every segment it bounds.
	/// </summary>
	public static void CreateSegmentForOneNode(CSegmentFinder* finder, int nodeId, bool findOutageSet)
	{
		Of(finder).SelectFor(new int[0], new int[] { nodeId }, -1, false, findOutageSet);
	}

	/// <summary>
	/// A closable pipe has no pieces, so Result gets every segment whose nodes it touches.
	/// </summary>
	public static void CreateSegmentForOnePipe(CSegmentFinder* finder, int pipeId, bool findOutageSet)
	{
		Of(finder).SelectFor(new int[] { pipeId }, new int[0], -1, false, findOutageSet);
	}

	/// <summary>
	/// The segment of the piece of the pipe that ends at its valve number nextValveIndex (the
	/// last piece for an index past the last valve).
	/// </summary>
	public static void CreateSegmentForPipePointWithNextValveIndex(CSegmentFinder* finder, int pipeId, int nextValveIndex, bool findOutageSet)
	{
		// Example: a pipe with two valves has pieces 0, 1 and 2; nextValveIndex 1 picks the piece
		// between the valves, and 7 picks piece 2.
		Of(finder).SelectFor(new int[] { pipeId }, new int[0], nextValveIndex, false, findOutageSet);
	}
}

/// <summary>
/// A link of the segment isolation graph.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CIsolationLinkData
{
	/// <summary>
	/// Resolved to a managed SegmentLink through NativeData.
	/// </summary>
	private IntPtr handle;

	private static SegmentLink Of(CIsolationLinkData* link)
	{
		return NativeData.Target<SegmentLink>(link);
	}

	/// <summary>
	/// The id may belong to a valve, a closable pipe or a closable node, and nothing here tells
	/// these kinds apart.
	/// </summary>
	public static int GetLinkId(CIsolationLinkData* link) { return Of(link).LinkId; }
	/// <summary>
	/// Segment indexes are positions in the finder's Segments list.
	/// </summary>
	public static int GetStartSegmentIndex(CIsolationLinkData* link) { return Of(link).StartSegment; }
	public static int GetStopSegmentIndex(CIsolationLinkData* link) { return Of(link).StopSegment; }
	public static short GetLinkType(CIsolationLinkData* link) { return Of(link).LinkType; }
}

namespace Syrofen.Network.Native
{
	/// <summary>
	/// A piece of a pipe between two of its points: its end nodes and the valves along it.
	/// </summary>
	internal sealed class PipePiece
	{
		public int PipeId;
		/// <summary>
		/// Position of the piece along its pipe, counted from the start node.
		/// </summary>
		public int Index;
		/// <summary>
		/// StartId is a valve id when StartIsValve is set and a node id otherwise; StopId follows
		/// the same rule.
		/// </summary>
		public int StartId;
		public bool StartIsValve;
		public int StopId;
		public bool StopIsValve;

		/// <summary>
		/// A pipe without valves is one whole piece.
		/// </summary>
		public bool IsWhole
		{
			get { return !StartIsValve && !StopIsValve; }
		}
	}

	/// <summary>
	/// A divisible pipe appears through its pieces in PartialPipes, while a pipe that is one piece
	/// appears by id in Pipes.
	/// </summary>
	internal sealed class Segment
	{
		public readonly List<int> Nodes = new List<int>();
		public readonly List<int> Pipes = new List<int>();
		public readonly List<PipePiece> PartialPipes = new List<PipePiece>();
		public readonly List<int> ClosableNodes = new List<int>();
		public readonly List<int> ClosablePipes = new List<int>();
		public readonly List<int> IsolationValves = new List<int>();
		/// <summary>
		/// Stays null until an outage set is found for this segment; FindNextOutageSet treats null
		/// as not yet done.
		/// </summary>
		public List<int> OutageNodes;
		public List<int> OutagePipes;
		public List<PipePiece> OutagePartialPipes;
		/// <summary>
		/// Set by Color; it is 0 until then.
		/// </summary>
		public short Color;
	}

	/// <summary>
	/// A link of the segment isolation graph: the valve, closable pipe or closable node that
	/// separates two segments. LinkType is 0 for all of them.
	/// </summary>
	internal sealed class SegmentLink
	{
		public int LinkId;
		public int StartSegment;
		public int StopSegment;
		public short LinkType;
	}

	/// <summary>
	/// Holds the pieces, plain nodes and closable elements from the last Load, plus the maps that
	/// give the segment index owning each piece and each node.
	/// </summary>
	internal sealed unsafe class SegmentFinder
	{
		/// <summary>
		/// Vertex type codes counted as sources when outage sets are found.
		/// </summary>
		private const short Reservoir = 2;
		private const short Tank = 3;

		private readonly NetworkGraph graph;
		private bool ignoreValves;
		/// <summary>
		/// False means the next EnsureLoaded reads the network again.
		/// </summary>
		private bool loaded;

		/// <summary>
		/// Kept in order of pipe id, then along each pipe; the positions of the pieces, followed by
		/// those of the nodes, form the item numbers that FindNext walks.
		/// </summary>
		private readonly List<PipePiece> pieces = new List<PipePiece>();
		private readonly List<int> nodes = new List<int>();
		private readonly List<int> closablePipes = new List<int>();
		/// <summary>
		/// Closable vertices never join a segment; they only bound segments.
		/// </summary>
		private readonly HashSet<int> closableNodes = new HashSet<int>();
		/// <summary>
		/// Only plain node ends are registered here, so growth never crosses a valve.
		/// </summary>
		private readonly Dictionary<int, List<PipePiece>> piecesAtNode = new Dictionary<int, List<PipePiece>>();
		private readonly Dictionary<PipePiece, int> segmentOfPiece = new Dictionary<PipePiece, int>();
		private readonly Dictionary<int, int> segmentOfNode = new Dictionary<int, int>();

		public readonly List<Segment> Segments = new List<Segment>();
		public readonly List<SegmentLink> Links = new List<SegmentLink>();
		/// <summary>
		/// The segments the last request asked for.
		/// </summary>
		public readonly List<Segment> Result = new List<Segment>();
		/// <summary>
		/// The number of colors of the last coloring.
		/// </summary>
		public short ColorCount;
		/// <summary>
		/// Item number of the next piece or node that FindNext examines.
		/// </summary>
		private int cursor;
		private int outageCursor;

		public SegmentFinder(NetworkGraph graph)
		{
			this.graph = graph;
		}

		public void SetIgnoreValves(bool ignore)
		{
			// Only a real change drops the loaded data, so repeating the same setting keeps the
			// segments.
			if (ignoreValves != ignore)
				loaded = false;
			ignoreValves = ignore;
		}

		/// <summary>
		/// Reads the pipes, their valves and the nodes afresh; no segment is made yet.
		/// </summary>
		public void Load()
		{
			// Every list and map is emptied, so earlier segments, links and their indexes are
			// gone.
			pieces.Clear();
			nodes.Clear();
			closablePipes.Clear();
			closableNodes.Clear();
			piecesAtNode.Clear();
			segmentOfPiece.Clear();
			segmentOfNode.Clear();
			Segments.Clear();
			Links.Clear();
			Result.Clear();
			cursor = 0;
			outageCursor = 0;

			List<GraphVertex> vertices = new List<GraphVertex>(graph.Vertices);
			// Sorting by id fixes the order of nodes, and with it the item numbers and segment
			// indexes, whatever order the graph enumerates in.
			vertices.Sort(delegate(GraphVertex a, GraphVertex b) { return a.Id.CompareTo(b.Id); });
			foreach (GraphVertex vertex in vertices)
			{
				if (!vertex.IsActive)
					continue;
				// An active vertex without data always counts as a plain node.
				if (vertex.Data != IntPtr.Zero && ((CIdahoVertexData*)vertex.Data)->isClosable != 0)
					closableNodes.Add(vertex.Id);
				else
					nodes.Add(vertex.Id);
			}

			List<GraphEdge> edges = new List<GraphEdge>(graph.Edges);
			edges.Sort(delegate(GraphEdge a, GraphEdge b) { return a.Id.CompareTo(b.Id); });
			foreach (GraphEdge edge in edges)
			{
				if (!edge.IsActive)
					continue;
				// Closable pipes get no pieces; they only bound and link segments.
				if (NativeData.IsClosable(edge.Data))
				{
					closablePipes.Add(edge.Id);
					continue;
				}
				List<int> points = new List<int>();
				points.Add(edge.Start);
				CIdahoEdgeData* data = (CIdahoEdgeData*)edge.Data;
				// Points run from the start node through the valves in stored order to the stop
				// node; with valves ignored, or with none stored, the pipe becomes one whole
				// piece.
				if (!ignoreValves && data != null && data->isDivisible != 0)
					for (int i = 0; i < data->valveIdCount; i++)
						points.Add(data->valveIds[i]);
				points.Add(edge.Stop);
				// Example: points s, v1, v2, t give three pieces: s to v1 (stop is a valve), v1 to
				// v2 (both ends are valves) and v2 to t (start is a valve).
				for (int i = 0; i + 1 < points.Count; i++)
				{
					PipePiece piece = new PipePiece();
					piece.PipeId = edge.Id;
					piece.Index = i;
					piece.StartId = points[i];
					piece.StartIsValve = i > 0;
					piece.StopId = points[i + 1];
					// Only the last point is a node, so StopIsValve holds for every piece except
					// the last.
					piece.StopIsValve = i + 1 < points.Count - 1;
					pieces.Add(piece);
					if (!piece.StartIsValve)
						PiecesAt(piece.StartId).Add(piece);
					if (!piece.StopIsValve)
						PiecesAt(piece.StopId).Add(piece);
				}
			}
			loaded = true;
		}

		/// <summary>
		/// Creates the list for a node the first time it is asked for.
		/// </summary>
		private List<PipePiece> PiecesAt(int nodeId)
		{
			List<PipePiece> list;
			if (!piecesAtNode.TryGetValue(nodeId, out list))
			{
				list = new List<PipePiece>();
				piecesAtNode.Add(nodeId, list);
			}
			return list;
		}

		private void EnsureLoaded()
		{
			if (!loaded)
				Load();
		}

		public void Restart()
		{
			cursor = 0;
		}

		/// <summary>
		/// Makes the segment of the next piece or node that has none; true while some remain.
		/// </summary>
		public bool FindNext()
		{
			EnsureLoaded();
			int total = pieces.Count + nodes.Count;
			// Skipping assigned items first lets the cursor start anywhere, such as 0 after
			// Restart.
			while (cursor < total && IsAssigned(cursor))
				cursor++;
			if (cursor < total)
				Grow(cursor);
			// Skipping again after growing makes the return value say whether any unassigned item
			// is left, so the call that makes the last segment returns false.
			while (cursor < total && IsAssigned(cursor))
				cursor++;
			return cursor < total;
		}

		private bool IsAssigned(int item)
		{
			// Items below pieces.Count are pieces; the rest index nodes, offset by pieces.Count.
			return item < pieces.Count ? segmentOfPiece.ContainsKey(pieces[item]) : segmentOfNode.ContainsKey(nodes[item - pieces.Count]);
		}

		public int PercentageDone()
		{
			int total = pieces.Count + nodes.Count;
			// Integer division rounds down: 3 of 8 items assigned gives 37, and no items at all
			// gives 100.
			return total == 0 ? 100 : (segmentOfPiece.Count + segmentOfNode.Count) * 100 / total;
		}

		public void CreateRemaining()
		{
			EnsureLoaded();
			// Each FindNext makes at most one segment, so the loop runs until none is left; the
			// last segment is made in the call that returns false.
			Restart();
			while (FindNext())
			{
			}
		}

		/// <summary>
		/// The segment that grows from a piece or node through the nodes and pieces joined to it.
		/// </summary>
		private void Grow(int item)
		{
			// The new segment's index is its position in Segments, and it is written into the maps
			// for every piece and node the segment takes.
			int index = Segments.Count;
			Segment segment = new Segment();
			Segments.Add(segment);
			Queue<int> nodeQueue = new Queue<int>();

			if (item < pieces.Count)
				AddPiece(segment, index, pieces[item], nodeQueue);
			else
				AddNode(segment, index, nodes[item - pieces.Count], nodeQueue);

			// Breadth first: each dequeued node adds every unassigned piece ending at it, and
			// AddPiece queues that piece's new plain end nodes. A middle piece between two valves
			// has no node ends and forms a segment of its own.
			while (nodeQueue.Count > 0)
			{
				int nodeId = nodeQueue.Dequeue();
				List<PipePiece> touching;
				if (!piecesAtNode.TryGetValue(nodeId, out touching))
					continue;
				foreach (PipePiece piece in touching)
					if (!segmentOfPiece.ContainsKey(piece))
						AddPiece(segment, index, piece, nodeQueue);
			}
			// Closable elements and valves are added once growth stops, because they depend on the
			// final node and piece lists.
			AddClosableElements(segment);
			AddIsolationValves(segment);
		}

		private void AddPiece(Segment segment, int index, PipePiece piece, Queue<int> nodeQueue)
		{
			// The piece's segment is recorded before its ends are visited, so the piece cannot be
			// added twice.
			segmentOfPiece[piece] = index;
			if (piece.IsWhole)
				segment.Pipes.Add(piece.PipeId);
			else
				segment.PartialPipes.Add(piece);
			if (!piece.StartIsValve)
				AddNode(segment, index, piece.StartId, nodeQueue);
			if (!piece.StopIsValve)
				AddNode(segment, index, piece.StopId, nodeQueue);
		}

		private void AddNode(Segment segment, int index, int nodeId, Queue<int> nodeQueue)
		{
			// Closable nodes bound segments rather than join them, ids not in nodes are inactive
			// vertices, and a node already placed stays where it is.
			if (closableNodes.Contains(nodeId) || segmentOfNode.ContainsKey(nodeId) || !nodes.Contains(nodeId))
				return;
			segmentOfNode[nodeId] = index;
			segment.Nodes.Add(nodeId);
			nodeQueue.Enqueue(nodeId);
		}

		/// <summary>
		/// Recomputes the closable elements of every segment from the current lists.
		/// </summary>
		public void AddClosableElements()
		{
			foreach (Segment segment in Segments)
				AddClosableElements(segment);
		}

		/// <summary>
		/// The closable nodes at the ends of the segment's pieces and the closable pipes at its
		/// nodes.
		/// </summary>
		private void AddClosableElements(Segment segment)
		{
			// Clearing first makes repeated calls replace the lists rather than append to them.
			segment.ClosableNodes.Clear();
			segment.ClosablePipes.Clear();
			foreach (PipePiece piece in SegmentPieces(segment))
			{
				if (!piece.StartIsValve && closableNodes.Contains(piece.StartId) && !segment.ClosableNodes.Contains(piece.StartId))
					segment.ClosableNodes.Add(piece.StartId);
				if (!piece.StopIsValve && closableNodes.Contains(piece.StopId) && !segment.ClosableNodes.Contains(piece.StopId))
					segment.ClosableNodes.Add(piece.StopId);
			}
			// A closable pipe counts when either of its end nodes is a plain node of this segment.
			foreach (int pipeId in closablePipes)
			{
				GraphEdge edge = graph.Edge(pipeId);
				if (segment.Nodes.Contains(edge.Start) || segment.Nodes.Contains(edge.Stop))
					segment.ClosablePipes.Add(pipeId);
			}
		}

		public void AddIsolationValves()
		{
			foreach (Segment segment in Segments)
				AddIsolationValves(segment);
		}

		/// <summary>
		/// Valves at the valve ends of the segment's pieces, each listed once; whole pipes have no
		/// valve ends.
		/// </summary>
		private void AddIsolationValves(Segment segment)
		{
			segment.IsolationValves.Clear();
			foreach (PipePiece piece in segment.PartialPipes)
			{
				if (piece.StartIsValve && !segment.IsolationValves.Contains(piece.StartId))
					segment.IsolationValves.Add(piece.StartId);
				if (piece.StopIsValve && !segment.IsolationValves.Contains(piece.StopId))
					segment.IsolationValves.Add(piece.StopId);
			}
		}

		/// <summary>
		/// A whole pipe is stored by id, so its piece is found by scanning all pieces; partial
		/// pieces are yielded as stored.
		/// </summary>
		private IEnumerable<PipePiece> SegmentPieces(Segment segment)
		{
			foreach (int pipeId in segment.Pipes)
				foreach (PipePiece piece in pieces)
					if (piece.PipeId == pipeId)
						yield return piece;
			foreach (PipePiece piece in segment.PartialPipes)
				yield return piece;
		}

		/// <summary>
		/// Finds the links between segments: valves (when asked), closable pipes and closable
		/// nodes.
		/// </summary>
		public void FindIsolationLinks(bool withValves)
		{
			// Makes any missing segments first, so every piece has a segment index when looked up
			// below; old links are dropped.
			CreateRemaining();
			Links.Clear();
			if (withValves)
			{
				// Maps each valve id to the distinct segments of the pieces that end at it.
				Dictionary<int, List<int>> segmentsAtValve = new Dictionary<int, List<int>>();
				foreach (PipePiece piece in pieces)
				{
					if (piece.StartIsValve)
						Touch(segmentsAtValve, piece.StartId, segmentOfPiece[piece]);
					if (piece.StopIsValve)
						Touch(segmentsAtValve, piece.StopId, segmentOfPiece[piece]);
				}
				AddLinks(segmentsAtValve);
			}
			Dictionary<int, List<int>> segmentsAtPipe = new Dictionary<int, List<int>>();
			// A closable pipe links the segments of its end nodes; an end that is closable or
			// inactive has no segment and adds nothing.
			foreach (int pipeId in closablePipes)
			{
				GraphEdge edge = graph.Edge(pipeId);
				int segment;
				if (segmentOfNode.TryGetValue(edge.Start, out segment))
					Touch(segmentsAtPipe, pipeId, segment);
				if (segmentOfNode.TryGetValue(edge.Stop, out segment))
					Touch(segmentsAtPipe, pipeId, segment);
			}
			AddLinks(segmentsAtPipe);
			Dictionary<int, List<int>> segmentsAtNode = new Dictionary<int, List<int>>();
			// A closable node links the segments of all pieces that end at it.
			foreach (int nodeId in closableNodes)
			{
				List<PipePiece> touching;
				if (!piecesAtNode.TryGetValue(nodeId, out touching))
					continue;
				foreach (PipePiece piece in touching)
					Touch(segmentsAtNode, nodeId, segmentOfPiece[piece]);
			}
			AddLinks(segmentsAtNode);
		}

		/// <summary>
		/// Keeps each segment once per element, so an element with both sides in one segment yields
		/// no link.
		/// </summary>
		private static void Touch(Dictionary<int, List<int>> segmentsAt, int elementId, int segment)
		{
			List<int> list;
			if (!segmentsAt.TryGetValue(elementId, out list))
			{
				list = new List<int>();
				segmentsAt.Add(elementId, list);
			}
			if (!list.Contains(segment))
				list.Add(segment);
		}

		/// <summary>
		/// One link per unordered pair of segments at an element; three segments a, b and c at one
		/// node give the links a to b, a to c and b to c.
		/// </summary>
		private void AddLinks(Dictionary<int, List<int>> segmentsAt)
		{
			foreach (KeyValuePair<int, List<int>> entry in segmentsAt)
			{
				for (int i = 0; i < entry.Value.Count; i++)
				{
					for (int j = i + 1; j < entry.Value.Count; j++)
					{
						SegmentLink link = new SegmentLink();
						link.LinkId = entry.Key;
						link.StartSegment = entry.Value[i];
						link.StopSegment = entry.Value[j];
						Links.Add(link);
					}
				}
			}
		}

		/// <summary>
		/// Colors the segments so that no two linked segments share a color; returns the number
		/// of colors used.
		/// </summary>
		public short Color()
		{
			// Greedy in index order: each segment takes the lowest color not held by a linked
			// segment with a lower index. Example: links 0 to 1 and 1 to 2 give colors 0, 1, 0 and
			// a count of 2.
			Dictionary<int, List<int>> neighbours = Neighbours();
			short colors = 0;
			ColorCount = 0;
			for (int i = 0; i < Segments.Count; i++)
			{
				HashSet<short> used = new HashSet<short>();
				// Only lower indexes are colored so far in this pass; higher ones check this
				// segment when their turn comes.
				foreach (int other in neighbours[i])
					if (other < i)
						used.Add(Segments[other].Color);
				short color = 0;
				while (used.Contains(color))
					color++;
				Segments[i].Color = color;
				// The count is the highest color used plus one, so zero segments give 0.
				colors = Math.Max(colors, (short)(color + 1));
			}
			ColorCount = colors;
			return colors;
		}

		/// <summary>
		/// Adjacency built from Links in both directions; two links between the same segments list
		/// the neighbour twice, and every index gets a list even without links.
		/// </summary>
		private Dictionary<int, List<int>> Neighbours()
		{
			Dictionary<int, List<int>> neighbours = new Dictionary<int, List<int>>();
			for (int i = 0; i < Segments.Count; i++)
				neighbours[i] = new List<int>();
			foreach (SegmentLink link in Links)
			{
				neighbours[link.StartSegment].Add(link.StopSegment);
				neighbours[link.StopSegment].Add(link.StartSegment);
			}
			return neighbours;
		}

		public void RestartOutageSet()
		{
			outageCursor = 0;
		}

		/// <summary>
		/// Finds the outage set of the next segment without one; true while some remain.
		/// </summary>
		public bool FindNextOutageSet()
		{
			// Same skip, make, skip pattern as FindNext: returns true while some segment still
			// lacks an outage set. It works only on segments already made, so with none it returns
			// false at once.
			while (outageCursor < Segments.Count && Segments[outageCursor].OutageNodes != null)
				outageCursor++;
			if (outageCursor < Segments.Count)
				FindOutageSet(new int[] { outageCursor }, Segments[outageCursor]);
			while (outageCursor < Segments.Count && Segments[outageCursor].OutageNodes != null)
				outageCursor++;
			return outageCursor < Segments.Count;
		}

		/// <summary>
		/// The outage set of isolated segments: the segments that no source (reservoir or tank)
		/// feeds any more once they are cut off. The links between segments are those of the
		/// isolation graph with valves.
		/// </summary>
		private void FindOutageSet(IEnumerable<int> isolated, Segment target)
		{
			// Links are searched only when none exist; links found earlier, with or without
			// valves, are reused as they are.
			if (Links.Count == 0)
				FindIsolationLinks(!ignoreValves);
			HashSet<int> cutOff = new HashSet<int>(isolated);
			Dictionary<int, List<int>> neighbours = Neighbours();
			HashSet<int> fed = new HashSet<int>();
			Queue<int> queue = new Queue<int>();
			// Sources are the segments not cut off that hold a reservoir or tank node; fed.Add
			// queues each of them once.
			for (int i = 0; i < Segments.Count; i++)
			{
				if (cutOff.Contains(i))
					continue;
				foreach (int nodeId in Segments[i].Nodes)
				{
					short type = graph.Vertex(nodeId).Type;
					if ((type == Reservoir || type == Tank) && fed.Add(i))
						queue.Enqueue(i);
				}
			}
			// Supply spreads along links but never into a cut-off segment, so a segment reached
			// only through the isolated ones is not fed.
			while (queue.Count > 0)
				foreach (int other in neighbours[queue.Dequeue()])
					if (!cutOff.Contains(other) && fed.Add(other))
						queue.Enqueue(other);

			target.OutageNodes = new List<int>();
			target.OutagePipes = new List<int>();
			target.OutagePartialPipes = new List<PipePiece>();
			// The outage set joins the lists of every segment that is neither cut off nor fed,
			// leaving out the isolated segments themselves. Example: chain 0 to 1 to 2 with a tank
			// in 0; isolating 1 leaves 2 unfed, so the outage set is segment 2's nodes and pipes.
			for (int i = 0; i < Segments.Count; i++)
			{
				if (cutOff.Contains(i) || fed.Contains(i))
					continue;
				target.OutageNodes.AddRange(Segments[i].Nodes);
				target.OutagePipes.AddRange(Segments[i].Pipes);
				target.OutagePartialPipes.AddRange(Segments[i].PartialPipes);
			}
		}

		public void CreateAll(bool findOutageSet, bool createSegmentationGraph)
		{
			// Load runs unconditionally, so all earlier segments, links and outage sets are
			// rebuilt.
			Load();
			CreateRemaining();
			if (findOutageSet || createSegmentationGraph)
				FindIsolationLinks(!ignoreValves);
			if (findOutageSet)
				for (int i = 0; i < Segments.Count; i++)
					FindOutageSet(new int[] { i }, Segments[i]);
			if (createSegmentationGraph)
				Color();
			SelectAll();
		}

		public void SelectAll()
		{
			// Result holds the same Segment objects as Segments, not copies.
			Result.Clear();
			Result.AddRange(Segments);
		}

		/// <summary>
		/// Makes all segments and keeps those holding one of the pipes (only its piece number
		/// pieceIndex when that is 0 or more) or nodes, a closable pipe or node counting for the
		/// segments it bounds. With merge, linked segments among them become one.
		/// </summary>
		public void SelectFor(IEnumerable<int> pipeIds, IEnumerable<int> nodeIds, int pieceIndex, bool merge, bool findOutageSet)
		{
			// Each request rebuilds everything from a fresh Load, so earlier Result entries and
			// outage sets belong to discarded segments.
			Load();
			CreateRemaining();
			FindIsolationLinks(!ignoreValves);

			List<int> chosen = new List<int>();
			foreach (int pipeId in pipeIds)
			{
				// The pieces of one pipe come out in order along it, because Load adds them that
				// way.
				List<PipePiece> ofPipe = pieces.FindAll(delegate(PipePiece piece) { return piece.PipeId == pipeId; });
				// A pieceIndex past the last piece picks the last one; a closable pipe has no
				// pieces and is handled by the loop below.
				if (pieceIndex >= 0 && ofPipe.Count > 0)
					ofPipe = new List<PipePiece> { ofPipe[Math.Min(pieceIndex, ofPipe.Count - 1)] };
				foreach (PipePiece piece in ofPipe)
					Choose(chosen, segmentOfPiece[piece]);
				// Every segment that lists the pipe as closable is chosen too, so a closable pipe
				// selects the segments on both of its sides.
				for (int i = 0; i < Segments.Count; i++)
					if (Segments[i].ClosablePipes.Contains(pipeId))
						Choose(chosen, i);
			}
			foreach (int nodeId in nodeIds)
			{
				int segment;
				// A closable node has no entry in the node map, so only the scan below selects the
				// segments it bounds.
				if (segmentOfNode.TryGetValue(nodeId, out segment))
					Choose(chosen, segment);
				for (int i = 0; i < Segments.Count; i++)
					if (Segments[i].ClosableNodes.Contains(nodeId))
						Choose(chosen, i);
			}
			// Sorted so that groups, and so Result, follow segment index order.
			chosen.Sort();

			List<List<int>> groups = new List<List<int>>();
			if (merge)
			{
				Dictionary<int, List<int>> neighbours = Neighbours();
				HashSet<int> grouped = new HashSet<int>();
				// Each group is a connected set of chosen segments joined only by links between
				// chosen segments; unchosen segments do not bridge groups.
				foreach (int start in chosen)
				{
					if (!grouped.Add(start))
						continue;
					List<int> group = new List<int> { start };
					for (int k = 0; k < group.Count; k++)
						foreach (int other in neighbours[group[k]])
							if (chosen.Contains(other) && grouped.Add(other))
								group.Add(other);
					groups.Add(group);
				}
			}
			else
				foreach (int index in chosen)
					groups.Add(new List<int> { index });

			Result.Clear();
			foreach (List<int> group in groups)
			{
				// A lone segment is used as the stored object, so an outage set found for it is
				// written into Segments; larger groups become new merged segments.
				Segment segment = group.Count == 1 ? Segments[group[0]] : Merge(group);
				if (findOutageSet)
					FindOutageSet(group, segment);
				Result.Add(segment);
			}
		}

		/// <summary>
		/// Keeps chosen free of duplicates.
		/// </summary>
		private static void Choose(List<int> chosen, int segment)
		{
			if (!chosen.Contains(segment))
				chosen.Add(segment);
		}

		/// <summary>
		/// Node and pipe lists are concatenated, while closable ids are kept once each.
		/// </summary>
		private Segment Merge(List<int> group)
		{
			Segment merged = new Segment();
			foreach (int index in group)
			{
				Segment segment = Segments[index];
				merged.Nodes.AddRange(segment.Nodes);
				merged.Pipes.AddRange(segment.Pipes);
				merged.PartialPipes.AddRange(segment.PartialPipes);
				foreach (int id in segment.ClosableNodes)
					if (!merged.ClosableNodes.Contains(id))
						merged.ClosableNodes.Add(id);
				foreach (int id in segment.ClosablePipes)
					if (!merged.ClosablePipes.Contains(id))
						merged.ClosablePipes.Add(id);
			}
			// A valve is kept as an isolation valve only when no other merged piece ends at it; a
			// valve with merged pieces on both sides lies inside and is dropped. Ends that are not
			// valves enter as 0 and are passed over.
			foreach (PipePiece piece in merged.PartialPipes)
			{
				foreach (int valveId in new int[] { piece.StartIsValve ? piece.StartId : 0, piece.StopIsValve ? piece.StopId : 0 })
				{
					if (valveId == 0 || merged.IsolationValves.Contains(valveId))
						continue;
					bool inside = merged.PartialPipes.Exists(delegate(PipePiece other)
					{
						return other != piece && ((other.StartIsValve && other.StartId == valveId) || (other.StopIsValve && other.StopId == valveId));
					});
					if (!inside)
						merged.IsolationValves.Add(valveId);
				}
			}
			return merged;
		}
	}
}
