/*
 * Describes an added tree node: the path of node models leading to its parent, and the new node's
 * model. Both are stored as given and exposed read-only.
 */
using System;

namespace Syrofen.Framework.Adapting
{
	public class TreeNodeAddedEventArgs : EventArgs
	{
		private ITreeNodeModel[] m_parentPath;
		private ITreeNodeModel   m_newNodeModel;
		
		public TreeNodeAddedEventArgs( ITreeNodeModel[] aparentPath, ITreeNodeModel anewNodeModel )
		{
			m_parentPath = aparentPath;
			m_newNodeModel = anewNodeModel;
		}

		public ITreeNodeModel[] ParentPath { get { return m_parentPath; }}
		public ITreeNodeModel NewNodeModel { get { return m_newNodeModel; }}
	}
}
