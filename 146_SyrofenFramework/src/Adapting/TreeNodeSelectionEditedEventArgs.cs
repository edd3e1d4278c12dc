/*
 * Carries the tree node model whose selection was edited, fixed at construction.
 */
using System;

namespace Syrofen.Framework.Adapting
{
	public class TreeNodeSelectionEditedEventArgs : EventArgs
	{
		private ITreeNodeModel m_treeNodeModel;

    public TreeNodeSelectionEditedEventArgs( ITreeNodeModel atreeNodeModel )
		{
			m_treeNodeModel = atreeNodeModel;
		}

		public ITreeNodeModel TreeNodeModel { get { return m_treeNodeModel; }}
	}
}
