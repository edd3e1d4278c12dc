namespace Syrofen.Reporting.Presentation.Forms.Library
{
	using System.IO;

	using Syrofen.Framework.Manager;

	/// <summary>
	/// Builds folder-style paths from parent IDs by joining labels with the platform directory
	/// separator, for example "Root\Group\View" on Windows.
	/// </summary>
	public static class CustomReportLibrary
	{
		#region Public Methods

		/// <summary>
		/// Get the path of the parent view for a given <see cref="NamedViewElement"/>.
		/// </summary>
		public static string GetPathForNamedView(NamedViewsElementManager namedViewManager, NamedViewElement namedView)
		{
			// Gives the path of the parent only, so a top-level view returns an empty string.
			NamedViewElement parentView = GetParentNamedView(namedViewManager, namedView.ParentId);
			if (parentView != null)
			{
				return GetPath(namedViewManager, parentView);
			}
			return string.Empty;
		}

		/// <summary>
		/// Gets the path for a node.
		/// </summary>
		public static string GetPath(NamedViewsElementManager namedViewManager, NamedViewElement namedView)
		{
			// loop backwards adding each parent node to a running path
			string path = namedView.Label;
			// Walks up through parents until none is found. A cycle in ParentId would never end,
			// and each step scans the whole manager.
			for (NamedViewElement parentNamedView = GetParentNamedView(namedViewManager,
																		namedView.ParentId);
				parentNamedView != null;
				parentNamedView = GetParentNamedView(namedViewManager, parentNamedView.ParentId))
			{
				// This places a directory separator between each view.
				path = parentNamedView.Label + Path.DirectorySeparatorChar + path;
			}
			return path;
		}


		/// <summary>
		/// Given a <paramref name="manager"/> and the <paramref name="id"/> of a parent view,
		/// return that parent view.
		/// </summary>
		public static NamedViewElement GetParentNamedView(NamedViewsElementManager manager, int id)
		{
			for (int i = 0; i < manager.Count; i++)
			{
				NamedViewElement view = manager.ElementAt(i);
				// View-type entries are never treated as parents; only folder or group entries
				// with a matching Id are returned.
				if (view.NamedViewNodeType != NamedViewNodeType.View && view.Id == id)
				{
					return view;
				}
			}
			return null;
		}

		/// <summary>
		/// Get the path of the parent graph for a given <see cref="GraphElement"/>.
		/// </summary>
		public static string GetPathForGraph(GraphElementManager graphElementManager, GraphElement graph)
		{
			// Same as GetPathForNamedView, for graphs: a top-level graph gives an empty string.
			GraphElement parentGraph = GetParentGraph(graphElementManager, graph.ParentID);

			if (parentGraph != null)
			{
				return GetPath(graphElementManager, parentGraph);
			}
			return string.Empty;
		}

		/// <summary>
		/// Given a <paramref name="manager"/> and the id of a parent node,
		/// return that parent node.
		/// </summary>
		private static GraphElement GetParentGraph(GraphElementManager manager, int id)
		{
			for (int i = 0; i < manager.Count; i++)
			{
				// The "as" cast yields null for an entry that is not a GraphElement, and the next
				// line then throws.
				GraphElement graph = manager.ElementAt(i) as GraphElement;
				// Column nodes are never treated as parents, so they never appear in a path.
				if (graph.GraphTreeNodeType != GraphTreeNodeType.Column
					&& graph.ID == id)
				{
					return graph;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the path for a graph.
		/// </summary>
		private static string GetPath(GraphElementManager manager, GraphElement graph)
		{
			// loop backwards adding each parent graph to a running path
			string path = graph.Label;
			for (GraphElement parentGraph = GetParentGraph(manager,
															graph.ParentID);
				parentGraph != null;
				parentGraph = GetParentGraph(manager, parentGraph.ParentID))
			{
				// This places a directory separator between each node.
				path = parentGraph.Label + Path.DirectorySeparatorChar + path;
			}
			return path;
		}

		#endregion
	}
}
