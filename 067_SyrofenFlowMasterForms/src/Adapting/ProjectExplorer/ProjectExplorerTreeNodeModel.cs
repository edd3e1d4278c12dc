using Syrofen.Framework.Adapting;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Adapting.ProjectExplorer
{
	/// <summary>
	/// A node of the project explorer: a folder (its identifier is the FolderElement) or a
	/// worksheet (its identifier is the worksheet's id), of a ProjectExplorerTreeNodeType, under
	/// its parent node.
	/// </summary>
	public class ProjectExplorerTreeNodeModel : TreeNodeModel
	{
		private readonly ProjectExplorerTreeNodeModel m_parent;

		public ProjectExplorerTreeNodeModel(ProjectExplorerTreeNodeType atype, object aidentifier, ProjectExplorerTreeNodeModel aparent)
			: base((int)atype, aidentifier)
		{
			m_parent = aparent;
		}

		public ProjectExplorerTreeNodeModel Parent
		{
			get { return m_parent; }
		}

		/// <summary>
		/// The project the node belongs to (the project node at the top of its path).
		/// </summary>
		public virtual FlowMasterProject Project
		{
			get { return m_parent == null ? null : m_parent.Project; }
		}

		/// <summary>
		/// The id of the node's element: the folder's or the worksheet's.
		/// </summary>
		public virtual int ElementId
		{
			get { return Identifier is FolderElement ? ((FolderElement)Identifier).Id : (int)Identifier; }
		}

		public virtual string Label
		{
			get { return ProjectExplorerTreeEditorModel.ElementOf(this).Label; }
		}

		/// <summary>
		/// Nodes are the same when they are of the same type and element in the same project.
		/// </summary>
		public override int CompareTo(object aobject)
		{
			ProjectExplorerTreeNodeModel other = aobject as ProjectExplorerTreeNodeModel;
			if (other == null || other.Type != Type || other.Project != Project)
				return -1;
			return other.ElementId == ElementId ? 0 : -1;
		}
	}
}
