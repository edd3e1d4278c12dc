using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Provides data for a TreeView's menu event (e.g., MenuBuilding).
	/// </summary>
	public class TreeNodeMenuEventArgs : EventArgs
	{
		/// <summary>
		/// Constructs an instance of TreeNodeMenuEventArgs.
		/// </summary>
		/// <param name="contextmenu">The context menu of the TreeView node at which MenuBuilding event occurred.</param>
		/// <param name="node">The TreeView node at which MenuBuilding event occurred.</param>
		public TreeNodeMenuEventArgs(ContextMenu contextmenu, ITreeNodeModel node)
		{
			// The menu can later be replaced through the ContextMenu setter. The node is fixed.
			this.contextmenu = contextmenu;
			this.node = node;
		}

		private ContextMenu contextmenu;

		/// <summary>
		/// Gets/sets the context menu of the TreeView node at which MenuBuilding event occurred.
		/// </summary>
		public ContextMenu ContextMenu
		{
			get
			{
				return this.contextmenu;
			}
			set
			{
				this.contextmenu = value;
			}
		}

		/// <summary>
		/// Has no setter, so the node given to the constructor stays for the event's lifetime.
		/// </summary>
		private ITreeNodeModel node;

		/// <summary>
		/// Gets (read-only) the TreeView node at which MenuBuilding event occurred.
		/// </summary>
		public ITreeNodeModel Node
		{
			get
			{
				return this.node;
			}
		}
	}
}
