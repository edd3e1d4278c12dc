using System;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// A tree node that knows its own parent and answers the editor's permission, display and child
	/// queries.
	/// </summary>
	public abstract class TreeNodeModelBaseEx : TreeNodeModel
	{
		private TreeNodeModelBaseEx m_parent;

		/// <summary>
		/// Determines whether or not the tree node may allow something to be dropped on it.
		/// </summary>
		/// <param name="anodeModel">The draggable tree node.</param>
		/// <returns>Whether or not the tree node may allow something to be dropped on it.</returns>
		public abstract bool AllowDrop(TreeNodeModelBaseEx anodeModel);

		/// <summary>
		/// Determines whether or not the tree node can be edited by a user.
		/// </summary>
		public abstract bool AllowEdit
		{
			get;
		}

		/// <summary>
		/// Determines whether the tree node's label can be edited by a user.
		/// </summary>
		public abstract bool AllowLabelEdit
		{
			get;
		}

		/// <summary>
		/// Determines whether or not a new tree node can be created from this tree node.
		/// </summary>
		public abstract bool AllowNew
		{
			get;
		}

		/// <summary>
		/// Determines whether or not the tree node can be deleted from the tree.
		/// </summary>
		public abstract bool AllowRemove
		{
			get;
		}

		/// <summary>
		/// The children of the tree node.
		/// </summary>
		/// <returns>The children of the tree node.</returns>
		public abstract TreeNodeModelBaseEx[] GetChildren();

		/// <summary>
		/// Determines whether or not the tree node contains children.
		/// </summary>
		public abstract bool HasChildren
		{
			get;
		}

		/// <summary>
		/// Determines whether or not the tree node should initially appear expanded.
		/// </summary>
		public abstract bool InitiallyExpanded
		{
			get;
		}

		/// <summary>
		/// The image which corresponds to the tree node.
		/// </summary>
		public abstract int ImageIndex
		{
			get;
		}


		/// <summary>
		/// The label which should appear on the tree node.
		/// </summary>
		public abstract string Label
		{
			get;
            set;
		}

		/// <summary>
		/// Uses type 0, so CompareTo treats two such nodes as equal if their identifiers match.
		/// </summary>
		public TreeNodeModelBaseEx(object aidentifier, TreeNodeModelBaseEx aparent)
            : base(0, aidentifier)
		{
			m_parent = aparent;
		}

        public TreeNodeModelBaseEx(int atype, Object aidentifier, TreeNodeModelBaseEx aparent)
            : base(atype, aidentifier)
        {
            m_parent = aparent;
        }

		/// <summary>
		/// The parent of the tree node.
		/// </summary>
		public TreeNodeModelBaseEx Parent
		{
			get
			{
				return m_parent;
			}
			set
			{
				m_parent = value;
			}
		}
	}
}
