// Stand-in for the maker's native geometry library pieces that the range tree's C++ half links in
// (Bentley._dRange2d, the XYRangeTree root and its handler) and for that half's data vector
// (std.NativeDataVector) and RangeTree2D_Class.traverse. The tree's ranges are kept in
// NetTopologySuite's STR-tree, which answers each traversal's range query; every leaf is one entry
// of the data vector (a point or a polyline with its id).
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NetTopologySuite.Geometries;
using NetTopologySuite.Index.Strtree;
using Syrofen.Support.Mixed.Geometry;

namespace Bentley
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct _dRange2d
	{
		internal double lowX;
		internal double lowY;
		internal double highX;
		internal double highY;
	}
}

namespace Bentley.Geom
{
	/// <summary>
	/// The native root of a range tree: a block whose first word is the handle of an XYRangeTree.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct XYRangeTreeRoot
	{
		private System.IntPtr m_tree;
	}

	/// <summary>
	/// The native base of every searcher: a block whose first word is the handle of an
	/// IXYRangeTreeHandler.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct XYRangeTreeHandler
	{
		private System.IntPtr m_handler;
	}

	/// <summary>
	/// What a traversal asks of its handler: the range to look in (null: everywhere) and what to do
	/// with each leaf found there (false stops the traversal).
	/// </summary>
	internal interface IXYRangeTreeHandler
	{
		Envelope SearchRange { get; }

		bool VisitLeaf(DataEntry leaf);
	}

	internal sealed class XYRangeTree
	{
		private readonly List<DataEntry> m_leaves = new List<DataEntry>();
		private STRtree<DataEntry> m_index;

		internal void Add(DataEntry leaf)
		{
			m_leaves.Add(leaf);
			m_index = null;
		}

		/// <summary>
		/// Visits the leaves whose ranges meet the handler's range, in the order they were added.
		/// </summary>
		internal void Traverse(IXYRangeTreeHandler handler)
		{
			Envelope range = handler.SearchRange;
			IList<DataEntry> leaves = m_leaves;
			if (range != null)
			{
				if (m_index == null)
				{
					m_index = new STRtree<DataEntry>();
					foreach (DataEntry leaf in m_leaves)
						m_index.Insert(leaf.Geometry.EnvelopeInternal, leaf);
					m_index.Build();
				}
				List<DataEntry> found = new List<DataEntry>(m_index.Query(range));
				found.Sort((a, b) => a.Index.CompareTo(b.Index));
				leaves = found;
			}
			foreach (DataEntry leaf in leaves)
			{
				if (!handler.VisitLeaf(leaf))
					break;
			}
		}
	}
}

namespace std
{
	/// <summary>
	/// The native data vector: a block whose first word is the handle of a DataVector.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct NativeDataVector
	{
		private System.IntPtr m_vector;
	}
}

/// <summary>
/// One point or polyline of a range tree, with the id it was added under and its place in the data
/// vector.
/// </summary>
internal sealed class DataEntry
{
	internal int Id;
	internal ulong Index;
	internal RangeTree2D.GeometryType Type;
	internal Geometry Geometry;
}

internal sealed class DataVector : List<DataEntry>
{
}

internal static unsafe class RangeTree2D_Class
{
	internal static void traverse(Bentley.Geom.XYRangeTreeRoot* root, Bentley.Geom.XYRangeTreeHandler* handler)
	{
		Bentley.Geom.XYRangeTree tree = (Bentley.Geom.XYRangeTree)NativeObject.Target(root);
		Bentley.Geom.IXYRangeTreeHandler visitor = (Bentley.Geom.IXYRangeTreeHandler)NativeObject.Target(handler);
		if (tree != null && visitor != null)
			tree.Traverse(visitor);
	}
}
