/*
 * Describes a removed tree node by the path to its parent and the path to the node itself. Both
 * arrays are stored as passed and exposed read-only.
 */
using System;
namespace Syrofen.Framework.Adapting
{
	public class TreeNodeRemovedEventArgs : EventArgs
	{
		private ITreeNodeModel[] m_parentPath;
		private ITreeNodeModel[] m_nodePath;

    public TreeNodeRemovedEventArgs( ITreeNodeModel[] aparentPath, ITreeNodeModel[] anodePath )
    {
      m_parentPath = aparentPath;
      m_nodePath = anodePath;
		}

		public ITreeNodeModel[] ParentPath { get { return m_parentPath; }}
    public ITreeNodeModel[] NodePath  { get { return m_nodePath; }}
	}
}
