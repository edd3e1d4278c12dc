/*
 * Describes a node moved within a tree by its old parent path, its old path, its new parent path
 * and the moved node's model. No new path for the node itself is stored, and the arrays are kept
 * as passed.
 */
using System;
namespace Syrofen.Framework.Adapting
{
	public class TreeNodeMovedEventArgs : EventArgs
	{
		private ITreeNodeModel[] m_oldParentPath;
		private ITreeNodeModel[] m_oldPath;
		private ITreeNodeModel[] m_newParentPath;
		private ITreeNodeModel   m_nodeModel;

		/// <summary>
		/// Arguments are stored in the order given with no checks, so swapping the two parent paths
		/// at a call site would go unnoticed here.
		/// </summary>
		public TreeNodeMovedEventArgs(ITreeNodeModel[] oldParentPath, ITreeNodeModel[] oldPath, ITreeNodeModel[] newParentPath, ITreeNodeModel nodeModel)
		{
			m_oldParentPath = oldParentPath;
			m_oldPath = oldPath;
			m_newParentPath = newParentPath;
			m_nodeModel = nodeModel;
		}

		public ITreeNodeModel[] OldParentPath { get { return m_oldParentPath; }}
		public ITreeNodeModel[] OldPath       { get { return m_oldPath; }}
		public ITreeNodeModel[] NewParentPath { get { return m_newParentPath; }}
		public ITreeNodeModel NodeModel       { get { return m_nodeModel; }}
	}
}
