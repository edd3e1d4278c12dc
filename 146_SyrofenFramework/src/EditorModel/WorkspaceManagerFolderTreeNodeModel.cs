/*
 * Tree node for a folder in the workspace manager tree. It loads its IWorkspaceElement from the
 * manager by id, both when it is built and when UpdateWorkspace is called. Its Label and Expanded
 * properties read and write that element directly. Children are fetched from the manager every
 * time they are requested and wrapped in new node objects, with folders listed before workspaces.
 * New, label edit, remove and drop are refused whenever the manager is not editable.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using WorkspaceElementType = Syrofen.Framework.Manager.WorkspaceType;
using Syrofen.Framework.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Framework.EditorModel
{
	public class WorkspaceManagerFolderTreeNodeModel : WorkspaceManagerTreeNodeModelBase
	{
		#region Private Data Members
		private IWorkspaceElement m_workspace;
		#endregion

		#region Constructor
		public WorkspaceManagerFolderTreeNodeModel(int id, 
												  IWorkspaceManager workspaceManager,
												  WorkspaceManagerTreeNodeModelBase parent)
			: base(WorkspaceManagerNodeType.Folder, id, workspaceManager, parent)
		{
						// The element found for this id is cast to IWorkspaceElement, and the cast
						// throws if it is another type.
						m_workspace = (IWorkspaceElement) WorkspaceManager.Element(id);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// This reloads the element by the node's own Identifier and attaches the node to the given
		/// parent. Use it after the manager's contents or the tree layout change.
		/// </summary>
		public override void UpdateWorkspace(WorkspaceManagerTreeNodeModelBase parent)
		{
			m_workspace = (IWorkspaceElement) WorkspaceManager.Element( (int) Identifier);
			Parent = parent;
		}

		//Permissions
		public override bool AllowNew()
		{
			if (!WorkspaceManager.IsEditable)
				return false;
			
			return true;
		}
		/// <summary>
		/// Folders are never editable through this call, whatever the manager state.
		/// </summary>
		public override bool AllowEdit()
		{
			return false;
		}
		public override bool AllowLabelEdit()
		{
			if (!WorkspaceManager.IsEditable)
				return false;
			return true;
		}
		public override bool AllowRemove()
		{
			if (!WorkspaceManager.IsEditable)
				return false;
			return true;
		}
		/// <summary>
		/// A drop is refused in three cases: the manager is read-only, this node's Type is Model,
		/// or the source is a top-level folder. The source is cast without a check, so any source
		/// that is not a WorkspaceManagerTreeNodeModelBase throws.
		/// </summary>
		public override bool AllowDrop(ITreeNodeModel source)
		{
			if (!WorkspaceManager.IsEditable)
				return false;

			WorkspaceManagerTreeNodeModelBase wts = (WorkspaceManagerTreeNodeModelBase) source;

			if (this.Type == (int) WorkspaceManagerNodeType.Model)
				return false;
			
			if (wts.Type == (int) WorkspaceManagerNodeType.TopLevelFolder)
				return false;

			return true;
		}
		
		/// <summary>
		/// The manager is queried on every call, and nothing is cached.
		/// </summary>
		public override bool GetHasChildren()
		{
			ModelingElementCollection list = WorkspaceManager.ChildrenOfElement((int) Identifier);
			return list.Count > 0;
		}
		public override ITreeNodeModel[] GetChildTreeNodeModels()
		{
			ModelingElementCollection list = WorkspaceManager.ChildrenOfElement((int) Identifier);

			ArrayList folders = new ArrayList(list.Count);
			ArrayList workspaces = new ArrayList(list.Count);
					
			for(int i = 0; i < list.Count; i++)
			{
				IWorkspaceElement workspace = (IWorkspaceElement) list[i];
				// Any child whose type is not Workspace becomes a folder node. For children ws1,
				// f1, ws2, f2 the result is f1, f2, ws1, ws2, and each group keeps the manager's
				// order.
				if (workspace.WorkspaceType == WorkspaceElementType.Workspace)
					workspaces.Add(new WorkspaceManagerWorkspaceTreeNodeModel(workspace.Id, WorkspaceManager, this));
				else
					folders.Add(new WorkspaceManagerFolderTreeNodeModel(workspace.Id, WorkspaceManager, this));
			}
		
			ArrayList combo = new ArrayList(folders.Count + workspaces.Count);
			combo.AddRange(folders);
			combo.AddRange(workspaces);
			
			//finally put back as array of TreeNodeModels
			return (ITreeNodeModel[])combo.ToArray(typeof(ITreeNodeModel));
		}

		/// <summary>
		/// The id is ignored and 0 is returned.
		/// </summary>
		public override int Copy(int id)
		{
			return 0;
		}
		
		public override int GetIndexOfImage()
		{
			// The image index is the numeric value of the Folder node type.
			return (int) WorkspaceManagerNodeType.Folder;
		}
		public override ITreeNodeModel[] GetNodeModelPath()
		{
			ArrayList list = new ArrayList(WorkspaceManager.Count);
			WorkspaceManagerTreeNodeModelBase node = this;
			while (node != null)
			{
				// Each node is inserted at the front, so the path runs from the root down to this
				// node. For root R, then folder F, then this node, the result is R, F, this.
				list.Insert(0,node);
				node = node.Parent;
			}
			return (ITreeNodeModel[])list.ToArray(typeof(ITreeNodeModel));
		}
		public override ITreeNodeModel[] GetParentNodeModelPath()
		{
			// This returns the same path as GetNodeModelPath, which still ends with this node.
			return GetNodeModelPath();
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// No access modifier is given, so this property is private.
		/// </summary>
		IWorkspaceElement Workspace
		{
			get
			{
				return m_workspace;
			}
		}
		public override string Label
		{
			get
			{
				return Workspace.Label;
			}
			set
			{
				Workspace.Label = value;
			}
		}
		public override bool Expanded
		{
			get
			{
				return Workspace.Expanded;
			}
			set
			{
				Workspace.Expanded = value;
			}
		}
		#endregion
	}
}
