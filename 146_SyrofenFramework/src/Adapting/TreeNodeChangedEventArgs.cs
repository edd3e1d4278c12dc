/*
 * Describes a change to a tree node through the path of node models leading to it and the kind of
 * change. The path array is held by reference as passed.
 */
using System;

namespace Syrofen.Framework.Adapting
{
	public class TreeNodeChangedEventArgs : EventArgs
	{
		private ITreeNodeModel[] m_nodePath;
		private TreeNodeChangedType m_treeNodeChangedType;
		
		public TreeNodeChangedEventArgs( ITreeNodeModel[] anodePath, TreeNodeChangedType atreeNodeChangedType )
		{
			m_nodePath = anodePath;
			m_treeNodeChangedType = atreeNodeChangedType;
		}

		public ITreeNodeModel[] NodePath { get { return m_nodePath; }}
		public TreeNodeChangedType TreeNodeChangedType { get { return m_treeNodeChangedType; }}
	}
}
