/*
 * Builds a tree editor over workspace managers and a model for an about box.
 * WorkspaceManagerTreeEditorModel subscribes to project events and, when a domain project opens or
 * changes, creates three root nodes in a fixed order: one for the project's manager, one for the
 * shared manager and one for the predefined manager. Each node model keeps a manager plus an
 * element id and a parent node, and reads labels, expansion state and children from that manager
 * on demand. The editor's methods cast the incoming ITreeNodeModel to
 * WorkspaceManagerTreeNodeModelBase and forward to it, and structural changes raise a Reset
 * notification so the view reloads from the managers. AboutBoxFormModel assembles a multi-line
 * license summary from the application's licensed feature set and localized text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
	#region Class WorkspaceManagerRootTreeNodeModel
	/// <summary>
	/// Top-level node that stands for a whole workspace manager rather than one of its elements, so
	/// it has no parent and its id is a negative number chosen by the editor model.
	/// </summary>
	public class WorkspaceManagerRootTreeNodeModel : WorkspaceManagerTreeNodeModelBase
	{
		#region Constructors
		/// <summary>
		/// The parent is null, which ends the parent walk in
		/// WorkspaceManagerWorkspaceTreeNodeModel.GetNodeModelPath at this node.
		/// </summary>
		public WorkspaceManagerRootTreeNodeModel(int id, Syrofen.Framework.Manager.IWorkspaceManager workspaceManager) : base(Syrofen.Framework.Manager.WorkspaceManagerNodeType.Root, id, workspaceManager, null)
		{}
		#endregion

		#region ITreeNodeModel implementation
		/// <summary>
		/// Drops onto a root are accepted only when its manager is editable and the dragged node's
		/// manager has the same WorkspaceManagerType, so an element can't be moved between kinds of
		/// manager.
		/// </summary>
		public override bool AllowDrop(ITreeNodeModel source)
		{
			if (!WorkspaceManager.IsEditable)
			{
				return false;
			}
			// This cast throws for any source that isn't a workspace-manager node model.
			WorkspaceManagerTreeNodeModelBase node = (WorkspaceManagerTreeNodeModelBase)source;
			if (node.WorkspaceManager.WorkspaceManagerType != WorkspaceManager.WorkspaceManagerType)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// BaseElements is read fresh on every call, so the answer follows the manager's current
		/// contents.
		/// </summary>
		public override bool GetHasChildren()
		{
			ModelingElementCollection elts = WorkspaceManager.BaseElements();
			return elts.Count > 0;
		}
		/// <summary>
		/// Creates new node models on each call, one per base element, in the manager's order, each
		/// with this root as its parent.
		/// </summary>
		public override ITreeNodeModel[] GetChildTreeNodeModels()
		{
			ModelingElementCollection mArray = WorkspaceManager.BaseElements();

			ITreeNodeModel[] tArray = new ITreeNodeModel[mArray.Count];

			for (int i=0; i<mArray.Count; i++)
			{
				// An element that is neither a Workspace nor a Folder matches no branch and leaves
				// a null entry at its index in the returned array.
				Syrofen.Framework.Manager.IWorkspaceElement wElt = (Syrofen.Framework.Manager.IWorkspaceElement)mArray[i];
				if (wElt.WorkspaceType == Syrofen.Framework.Manager.WorkspaceType.Workspace)
				{
					tArray[i] = new WorkspaceManagerWorkspaceTreeNodeModel(wElt.Id, WorkspaceManager, this);
				}
				else if (wElt.WorkspaceType == Syrofen.Framework.Manager.WorkspaceType.Folder)
				{
					tArray[i] = new WorkspaceManagerFolderTreeNodeModel(wElt.Id, WorkspaceManager, this);
				}
			}

			return tArray;
		}
		/// <summary>
		/// A root is its own complete path, so both path methods return a one-element array.
		/// </summary>
		public override ITreeNodeModel[] GetNodeModelPath()
		{
			return new ITreeNodeModel[] {this};
		}

		public override ITreeNodeModel[] GetParentNodeModelPath()
		{
			return new ITreeNodeModel[] {this};
		}

		/// <summary>
		/// Image index 0 for every root, whatever the manager's editability.
		/// </summary>
		public override int GetIndexOfImage()
		{
			return 0;
		}

		public override bool AllowEdit()
		{
			return false;
		}

		public override bool AllowLabelEdit()
		{
			return false;
		}

		/// <summary>
		/// New children can be added under a root only for an editable manager whose type is not
		/// FactoryDefined.
		/// </summary>
		public override bool AllowNew()
		{
			if (!WorkspaceManager.IsEditable)
			{
				return false;
			}
			if (WorkspaceManager.WorkspaceManagerType == Syrofen.Framework.Manager.WorkspaceManagerType.FactoryDefined)
			{
				return false;
			}
			return true;
		}

		public override bool AllowRemove()
		{
			return false;
		}

		#endregion

		#region Support functions
		/// <summary>
		/// Roots can't be copied: this always throws ApplicationException.
		/// </summary>
		public override int Copy(int id)
		{
			throw new ApplicationException();
		}

		/// <summary>
		/// The label comes from the manager through ILabeled, and the setter discards the value;
		/// AllowLabelEdit returns false, so the editor shouldn't reach the setter for a root.
		/// </summary>
		public override string Label
		{
			get { return ((Syrofen.Support.Support.ILabeled)WorkspaceManager).Label; }
			set {}
		}

		/// <summary>
		/// Expansion state is stored on the manager itself, so it survives the root node models
		/// being recreated.
		/// </summary>
		public override bool Expanded
		{
			get { return WorkspaceManager.Expanded; }
			set { WorkspaceManager.Expanded = value; }
		}

		/// <summary>
		/// Roots are never dropped anywhere (their parent stays null), so Drop never needs to
		/// re-parent one.
		/// </summary>
		public override void UpdateWorkspace(WorkspaceManagerTreeNodeModelBase parent)
		{
			// do nothing.
		}
		#endregion
	}
	#endregion

	#region Class WorkspaceManagerTreeEditorModel
	/// <summary>
	/// Tree editor model over the project, shared and predefined workspace managers; it keeps only
	/// the root array as state and asks node models for everything else.
	/// </summary>
	public class WorkspaceManagerTreeEditorModel : TreeEditorModelBase
	{
		#region Private Member variables
		/// <summary>
		/// Supplies the shared and predefined managers and the current project for
		/// SetActiveWorkspace.
		/// </summary>
		Syrofen.Framework.Application.IDomainApplicationModel m_applicationModel;
		/// <summary>
		/// Channel whose open, change and close events rebuild or clear the roots; subscribed in
		/// the constructor and unsubscribed in Dispose.
		/// </summary>
		Syrofen.Framework.Application.IProjectEventChannel m_projectEventChannel;
		/// <summary>
		/// Starts empty, so the tree shows nothing until a domain project is opened.
		/// </summary>
		ITreeNodeModel[] m_rootNodes = new ITreeNodeModel[0];
		#endregion

		#region Constructors
		public WorkspaceManagerTreeEditorModel(IMessageHandler msgHandler, Syrofen.Framework.Application.IDomainApplicationModel aapplicationModel, Syrofen.Framework.Application.IProjectEventChannel projectEventChannel) : base(msgHandler)
		{
			m_applicationModel = aapplicationModel;
			m_projectEventChannel = projectEventChannel;
			// Subscription happens here, so the model reacts to project events from construction
			// until Dispose.
			InitializeEvents();
		}
		#endregion

		#region Overidden Dispose function
		public override void Dispose()
		{
			// Handlers are removed before base disposal so the channel no longer calls into a
			// disposed model; removing a freshly created delegate works because delegate equality
			// compares target and method.
			DisposeEvents();
			base.Dispose();
		}
		#endregion

		#region ITreeEditorModel implementation
		public override bool SupportsCheckBoxes
		{
			get { return false; }
		}

		public override bool SupportsDragDrop
		{
			get { return true; }
		}

		/// <summary>
		/// Returns the stored array itself, not a copy.
		/// </summary>
		public override ITreeNodeModel[] GetRootTreeNodeModels()
		{
			return m_rootNodes;
		}

		/// <summary>
		/// The target node decides; only roots can accept a drop, since workspace nodes always
		/// return false.
		/// </summary>
		public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
		{
			return ((WorkspaceManagerTreeNodeModelBase)atargetNodeModel).AllowDrop(asourceNodemodel);
		}

		public override bool AllowEdit(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
			{
				return false;
			}
			return ((WorkspaceManagerTreeNodeModelBase)anodeModel).AllowEdit();
		}

		public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
			{
				return false;
			}
			return ((WorkspaceManagerTreeNodeModelBase)anodeModel).AllowLabelEdit();
		}

		/// <summary>
		/// A null parent means top level, and nothing can be added there, so the three roots stay
		/// fixed.
		/// </summary>
		public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
		{
			if (aparentNodeModelOrNull == null)
			{
				return false;
			}
			return ((WorkspaceManagerTreeNodeModelBase)aparentNodeModelOrNull).AllowNew();
		}

		public override bool AllowRemove(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
			{
				return false;
			}
			return ((WorkspaceManagerTreeNodeModelBase)anodeModel).AllowRemove();
		}

		public override bool GetHasChildren(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
			{
				return false;
			}
			return ((WorkspaceManagerTreeNodeModelBase)anodeModel).GetHasChildren();
		}

		/// <summary>
		/// No null check here, unlike its neighbours: a null parent throws on the member call.
		/// </summary>
		public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
		{
			return ((WorkspaceManagerTreeNodeModelBase)aparentNodeModel).GetChildTreeNodeModels();
		}

		public override int GetIndexOfImage(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
			{
				return 0;
			}
			return ((WorkspaceManagerTreeNodeModelBase)anodeModel).GetIndexOfImage();
		}

		public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
			{
				return false;
			}
			// This is the only time we want to grab the expanded value...because in the context of someone expanding a node, this will reset it to the
			// closed state because this is only called once in the initial expanding...
			return ((WorkspaceManagerTreeNodeModelBase)anodeModel).Expanded;
		}

		/// <summary>
		/// Deep-clones the element behind anodeModel into the manager of targetNodeModel, under
		/// that node, then resets the whole tree.
		/// </summary>
		public void Copy(ITreeNodeModel targetNodeModel, ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
				return;

			if (targetNodeModel == null)
				return;

			// Both casts assume workspace-manager node models; the element itself is later cast to
			// the concrete Workspace class, so a folder element would fail there.
			WorkspaceManagerTreeNodeModelBase m = (WorkspaceManagerTreeNodeModelBase)anodeModel;
			WorkspaceManagerTreeNodeModelBase targetNode = (WorkspaceManagerTreeNodeModelBase)targetNodeModel;
			Syrofen.Framework.Manager.IWorkspaceManager targetWorkspaceManager = targetNode.WorkspaceManager;

			// The source element is found in the source node's own manager by its id.
			Syrofen.Framework.Manager.IWorkspaceElement workspaceMgrElement = (Syrofen.Framework.Manager.IWorkspaceElement)m.WorkspaceManager.Element((int)m.Identifier);
			// The clone is re-pointed to the target manager, given the target node's id as its
			// parent and given a new id before it is added.
			Syrofen.Framework.Manager.IWorkspaceElement clonedWorkspaceMgrElement = (Syrofen.Framework.Manager.IWorkspaceElement)workspaceMgrElement.Clone(true);
			((Syrofen.Framework.Manager.Workspace)clonedWorkspaceMgrElement).ResetManager(targetWorkspaceManager);
			clonedWorkspaceMgrElement.ParentID = (int)targetNodeModel.Identifier;
			((Syrofen.Framework.Manager.Workspace)clonedWorkspaceMgrElement).SetNewID();

			// Adding to the target manager happens before the Reset so the reloaded tree includes
			// the clone.
			targetWorkspaceManager.Add(clonedWorkspaceMgrElement);
			OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
		}

		/// <summary>
		/// Duplicates an element within its own manager, then reports the parent's last child as
		/// the added node.
		/// </summary>
		public void CopyElement(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
				return;

			((WorkspaceManagerTreeNodeModelBase)anodeModel).Copy((int)anodeModel.Identifier);
			// Children are rebuilt from the manager after the copy, and the last entry is taken as
			// the new one; a parent with no children would make this index -1 and throw.
			ITreeNodeModel[] mArray = GetChildTreeNodeModels(((WorkspaceManagerTreeNodeModelBase)anodeModel).Parent);
			OnTreeNodeAdded(GetParentNodeModelPath(((WorkspaceManagerTreeNodeModelBase)anodeModel).Parent), mArray[mArray.Length-1]);
		}

		public override bool GetChecked(ITreeNodeModel anodeModel)
		{
			return false;
		}

		public override string GetLabel(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
			{
				return String.Empty;
			}
			return ((WorkspaceManagerTreeNodeModelBase)anodeModel).Label;
		}

		/// <summary>
		/// Rejects a null node, a null label and an empty label; a whitespace-only label is passed
		/// on to the node.
		/// </summary>
		protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
		{
			if (anodeModel == null)
			{
				return false;
			}
			if (alabel == null)
			{
				return false;
			}
			if ((alabel != null && alabel.Length == 0) || (alabel == String.Empty))
			{
				return false;
			}

			((WorkspaceManagerTreeNodeModelBase)anodeModel).Label = alabel;

			return true;
		}

		public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
		{
			if (anodeModel == null)
			{
				return;
			}
			((WorkspaceManagerTreeNodeModelBase)anodeModel).Expanded = aboolexpanded;
		}

		public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
			{
				return new ITreeNodeModel[0];
			}
			return ((WorkspaceManagerTreeNodeModelBase)anodeModel).GetNodeModelPath();
		}

		/// <summary>
		/// Builds an "add new" menu with a folder entry and a workspace entry; the parent argument
		/// is not used, since both handlers work from SelectedNodeModel.
		/// </summary>
		public override Syrofen.Framework.Support.ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
		{
			Syrofen.Framework.Support.ICompositeCommandItem ret = new Syrofen.Framework.Support.CompositeCommandItem(TextManager.Current[@"hfe.menu.CompositeCommandItemCommandItemForAddNew"]);

			ret.CommandItems.Add(new CommandItem(TextManager.Current["workspacefolder"], new SimpleCommand(new CommandDelegate(AddFolder))));
			ret.CommandItems.Add(new CommandItem(TextManager.Current["Workspace"], new SimpleCommand(new CommandDelegate(AddWorkspace))));

			return ret;
		}

		/// <summary>
		/// Node models write straight to the managers (labels, adds, removes, drops), so nothing is
		/// pending: Commit does nothing and IsDirty is always false.
		/// </summary>
		public override int Commit()
		{
			return 0;
		}

		public override bool IsDirty
		{
			get { return false; }
		}

		public override string Label
		{
			get { return String.Empty; }
		}
		#endregion

		#region Private support functions
		/// <summary>
		/// Pairs with DisposeEvents; both must list the same three handlers or one would stay
		/// subscribed.
		/// </summary>
		private void InitializeEvents()
		{
			ProjectEventChannel.ProjectOpened += new Syrofen.Framework.Application.ProjectEventHandler(ProjectEventChannel_ProjectOpened);
			ProjectEventChannel.ProjectChanged += new Syrofen.Framework.Application.ProjectEventHandler(ProjectEventChannel_ProjectChanged);
			ProjectEventChannel.ProjectClosed += new Syrofen.Framework.Application.ProjectEventHandler(ProjectEventChannel_ProjectClosed);
		}
		private void DisposeEvents()
		{
			ProjectEventChannel.ProjectOpened -= new Syrofen.Framework.Application.ProjectEventHandler(ProjectEventChannel_ProjectOpened);
			ProjectEventChannel.ProjectChanged -= new Syrofen.Framework.Application.ProjectEventHandler(ProjectEventChannel_ProjectChanged);
			ProjectEventChannel.ProjectClosed -= new Syrofen.Framework.Application.ProjectEventHandler(ProjectEventChannel_ProjectClosed);
		}

		/// <summary>
		/// Replaces the roots with three fresh root nodes, ids -1, -2 and -3 in project, shared,
		/// predefined order, and raises a Reset; any project that isn't an IDomainProject leaves
		/// the current roots untouched.
		/// </summary>
		private void CreateRootNodes(Syrofen.Framework.Application.IProject project)
		{
			if (!(project is Syrofen.Framework.Application.IDomainProject))
				return;

			m_rootNodes = new ITreeNodeModel[3];

			Syrofen.Framework.Manager.IWorkspaceManager projectMgr = (project as Syrofen.Framework.Application.IDomainProject).ProjectWorkspaceManager;
			Syrofen.Framework.Manager.IWorkspaceManager sharedMgr = ApplicationModel.SharedWorkspaceManager;
			Syrofen.Framework.Manager.IWorkspaceManager predefMgr = ApplicationModel.PredefinedWorkspaceManager;

			// The root's Identifier is the negative id, and children use it as their parent id
			// when added or dropped under a root.
			m_rootNodes[0] = new WorkspaceManagerRootTreeNodeModel(-1, projectMgr);
			m_rootNodes[1] = new WorkspaceManagerRootTreeNodeModel(-2, sharedMgr);
			m_rootNodes[2] = new WorkspaceManagerRootTreeNodeModel(-3, predefMgr);

			OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
		}

		private Syrofen.Framework.Application.IDomainApplicationModel ApplicationModel
		{
			get { return m_applicationModel; }
		}
		private Syrofen.Framework.Application.IProjectEventChannel ProjectEventChannel
		{
			get { return m_projectEventChannel; }
		}
		/// <summary>
		/// Requires the current project to be an IDomainProject; otherwise the as-cast yields null
		/// and the member access throws.
		/// </summary>
		private Syrofen.Framework.Manager.IWorkspaceManager ProjectWorkspaceManager
		{
			get { return (ApplicationModel.ProjectManager.CurrentProject as Syrofen.Framework.Application.IDomainProject).ProjectWorkspaceManager; }
		}
		private Syrofen.Framework.Manager.IWorkspaceManager SharedWorkspaceManager
		{
			get { return (ApplicationModel.SharedWorkspaceManager); }
		}
		private Syrofen.Framework.Manager.IWorkspaceManager PredefinedWorkspaceManager
		{
			get { return (ApplicationModel.PredefinedWorkspaceManager); }
		}

		/// <summary>
		/// Opening a project rebuilds the roots from that project.
		/// </summary>
		private void ProjectEventChannel_ProjectOpened(object aobject, Syrofen.Framework.Application.ProjectEventArgs apea)
		{
			CreateRootNodes(apea.Project);
		}

		/// <summary>
		/// A change to an open project rebuilds the roots, and a change to a missing or closed one
		/// clears them; either way a Reset follows, which makes two Resets when CreateRootNodes
		/// succeeds.
		/// </summary>
		private void ProjectEventChannel_ProjectChanged(object aobject, Syrofen.Framework.Application.ProjectEventArgs apea)
		{
			if (apea.Project != null && apea.Project.IsOpen)
			{
				CreateRootNodes(apea.Project);
			}
			else
			{
				m_rootNodes = new ITreeNodeModel[0];
			}
			OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);

		}

		/// <summary>
		/// Closing always clears the roots and asks the view to reload.
		/// </summary>
		private void ProjectEventChannel_ProjectClosed(object aobject, Syrofen.Framework.Application.ProjectEventArgs apea)
		{
			m_rootNodes = new ITreeNodeModel[0];
			OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
		}
		#endregion

		#region For context menu interface
		/// <summary>
		/// Adds a folder (node type 1) under the selected node, or under its parent when the
		/// selection is a workspace.
		/// </summary>
		private void AddFolder()
		{
			ITreeNodeModel selectedNodeModel = this.SelectedNodeModel;
			// Type 2 is a workspace node (see the note in AddWorkspace); workspaces report no
			// children, so the add is moved to the containing folder or root.
			if (selectedNodeModel.Type == 2)
				selectedNodeModel = ((WorkspaceManagerTreeNodeModelBase)selectedNodeModel).Parent;

			// Goes through the base class AddElement, which calls AddElementBasic below.
			this.AddElement(selectedNodeModel, 1);
		}

		private void AddWorkspace()
		{
			ITreeNodeModel selectedNodeModel = this.SelectedNodeModel;
			if (selectedNodeModel.Type == 2)
				selectedNodeModel = ((WorkspaceManagerTreeNodeModelBase)selectedNodeModel).Parent;

			this.AddElement(selectedNodeModel, 2);		// 2 is workspace...
		}

		#region ITreeEditorModel Members


		/// <summary>
		/// Forwards to the parent node's Add; the int is cast to WorkspaceManagerNodeType, and Add
		/// returns null when the parent doesn't allow new children.
		/// </summary>
		protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
		{
			if (aparentNodeModel == null)
			{
				return null;
			}
			return ((WorkspaceManagerTreeNodeModelBase)aparentNodeModel).Add((Syrofen.Framework.Manager.WorkspaceManagerNodeType)atype);
		}

		/// <summary>
		/// Root nodes return just themselves; workspace nodes return their full path from the root.
		/// </summary>
		protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
			{
				return new ITreeNodeModel[0];
			}
			return ((WorkspaceManagerTreeNodeModelBase)anodeModel).GetParentNodeModelPath();
		}

		/// <summary>
		/// Remove deletes the element from its manager by id and always reports success.
		/// </summary>
		protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
			{
				return false;
			}
			return ((WorkspaceManagerTreeNodeModelBase)anodeModel).Remove();
		}

		/// <summary>
		/// Every label is valid for a non-null node; aerror is left unchanged.
		/// </summary>
		protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
		{
			if (anodeModel == null)
			{
				return false;
			}
			return true;
		}

		protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
		{
			return;
		}

		/// <summary>
		/// The target node performs the move by re-parenting the source element in the target's
		/// manager.
		/// </summary>
		protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
		{
			((WorkspaceManagerTreeNodeModelBase)atargetNodeModel).Drop(asourceNodeModel);
		}


		/// <summary>
		/// Only workspace nodes may be duplicated; roots and folders can't, and null gives false.
		/// </summary>
		public bool AllowDuplicate(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
			{
				return false;
			}
			if (anodeModel is WorkspaceManagerRootTreeNodeModel)
			{
				return false;
			}
			if (anodeModel is WorkspaceManagerFolderTreeNodeModel)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Marks the chosen node's workspace as active in all three managers, with a Reset after
		/// clearing and another after setting so the tree redraws both states.
		/// </summary>
		public void SetActiveWorkspace(ITreeNodeModel anodeModel)
		{
			WorkspaceManagerTreeNodeModelBase activeNode = (WorkspaceManagerTreeNodeModelBase)anodeModel;

			// turn off old active workspaces...
			ProjectWorkspaceManager.ActiveWorkspaceID = -1;
			// Clearing uses -1 in every manager, so no workspace shows as active in the first
			// reload.
			SharedWorkspaceManager.ActiveWorkspaceID = -1;
			PredefinedWorkspaceManager.ActiveWorkspaceID = -1;

			// Foce reload of tree...in order to update it with the new active workspace...
			OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);

			// Update the tree state manager for the sepecific trn...
			ProjectWorkspaceManager.ActiveWorkspaceID = (int)activeNode.Identifier;
			// All three managers receive the same id plus the type of the manager that owns the
			// node, so the id is read together with that type.
			ProjectWorkspaceManager.ActiveWorkspaceManagerType = activeNode.WorkspaceManager.WorkspaceManagerType;

			SharedWorkspaceManager.ActiveWorkspaceID = (int)activeNode.Identifier;
			SharedWorkspaceManager.ActiveWorkspaceManagerType = activeNode.WorkspaceManager.WorkspaceManagerType;

			PredefinedWorkspaceManager.ActiveWorkspaceID = (int)activeNode.Identifier;
			PredefinedWorkspaceManager.ActiveWorkspaceManagerType = activeNode.WorkspaceManager.WorkspaceManagerType;

			// Foce reload of tree...in order to update it with the new active workspace...
			OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
		}


		#endregion
		#endregion
	} // END Class WorkspaceManagerTreeEditorModel
	#endregion

	#region Class WorkspaceManagerTreeNodeModelBase
	/// <summary>
	/// Common base for root, folder and workspace nodes: it stores the manager and parent and
	/// supplies the shared Drop, Remove and Add built on manager ids.
	/// </summary>
	public abstract class WorkspaceManagerTreeNodeModelBase : TreeNodeModelBase
	{
		#region Private member variables
		/// <summary>
		/// Tree parent of this node; null for roots and updated by UpdateWorkspace after a drop.
		/// </summary>
		private WorkspaceManagerTreeNodeModelBase m_parent;
		private Syrofen.Framework.Manager.IWorkspaceManager m_workspaceManager;
		#endregion

		#region Constructor
		/// <summary>
		/// The node type is stored as its int value in the base node model, which is what the Type
		/// checks in the editor's add handlers compare against.
		/// </summary>
		public WorkspaceManagerTreeNodeModelBase(Syrofen.Framework.Manager.WorkspaceManagerNodeType atype, int id, Syrofen.Framework.Manager.IWorkspaceManager workspaceManager, WorkspaceManagerTreeNodeModelBase parent) : base((int)atype, id)
		{
			m_workspaceManager = workspaceManager;
			Parent = parent;
		}
		#endregion

		#region Item functions
		public abstract ITreeNodeModel[] GetChildTreeNodeModels();
		public abstract bool GetHasChildren();
		/// <summary>
		/// Moves a dragged element under this node by setting its ParentID in this node's manager,
		/// then updates the dragged node model's own parent.
		/// </summary>
		public virtual void Drop(ITreeNodeModel source)
		{
			WorkspaceManagerTreeNodeModelBase node = (WorkspaceManagerTreeNodeModelBase)source;

			// The source id is looked up in the target's manager; the root's AllowDrop check keeps
			// both nodes on the same kind of manager.
			Syrofen.Framework.Manager.IWorkspaceElement workspaceMgrElement = (Syrofen.Framework.Manager.IWorkspaceElement)WorkspaceManager.Element((int)node.Identifier);
			workspaceMgrElement.ParentID = (int)Identifier;
			// Without this call the manager would have the new parent but the node model's Parent,
			// and so its path, would still name the old one.
			node.UpdateWorkspace(this);
		}
		/// <summary>
		/// Deletes this node's element by id and always returns true, whether or not anything was
		/// found.
		/// </summary>
		public virtual bool Remove()
		{
			WorkspaceManager.Delete((int)Identifier);
			return true;
		}

		/// <summary>
		/// Creates a folder or workspace element under this node and returns a node model for it,
		/// or null when AllowNew refuses.
		/// </summary>
		public virtual ITreeNodeModel Add(Syrofen.Framework.Manager.WorkspaceManagerNodeType type)
		{
			if (!AllowNew())
			{
				return null;
			}
			ITreeNodeModel tret = null;
			int parentID = (int)Identifier;
			// Any node type other than Workspace is mapped to a Folder element.
			Syrofen.Framework.Manager.WorkspaceType wsType = type == Syrofen.Framework.Manager.WorkspaceManagerNodeType.Workspace ? Syrofen.Framework.Manager.WorkspaceType.Workspace : Syrofen.Framework.Manager.WorkspaceType.Folder;
			string defLabel = wsType == Syrofen.Framework.Manager.WorkspaceType.Folder ? TextManager.Current[@"workspacefolder"] : TextManager.Current[@"Workspace"];
			// The localized default label and this manager are passed to
			// UntitledNameLibrary.NewElementLabel, and its result becomes the new element's label.
			string defAvailableLabel = UntitledNameLibrary.NewElementLabel(defLabel, WorkspaceManager);
			// The manager assigns the new element's id, and the returned node model is built
			// around that id.
			int nid = WorkspaceManager.Add(parentID, wsType, defAvailableLabel); 
			if (type == Syrofen.Framework.Manager.WorkspaceManagerNodeType.Folder)
				tret = (new WorkspaceManagerFolderTreeNodeModel(nid, WorkspaceManager, this));
			else if (type == Syrofen.Framework.Manager.WorkspaceManagerNodeType.Workspace)
				tret = (new WorkspaceManagerWorkspaceTreeNodeModel(nid, WorkspaceManager, this));
			// Null here if the type was neither Folder nor Workspace, even though a folder element
			// was already added to the manager.
			return (tret);
		}
		#endregion

		#region Functions
		public Syrofen.Framework.Manager.IWorkspaceManager WorkspaceManager
		{
			get { return m_workspaceManager; }
		}

		public abstract bool AllowDrop(ITreeNodeModel source);
		public abstract bool AllowEdit();
		public abstract bool AllowLabelEdit();
		public abstract bool AllowNew();
		public abstract bool AllowRemove();
		public abstract int GetIndexOfImage();
		public abstract ITreeNodeModel[] GetNodeModelPath();
		public abstract ITreeNodeModel[] GetParentNodeModelPath();
		/// <summary>
		/// Set in the constructor and again by UpdateWorkspace; path building walks this chain up
		/// to a root.
		/// </summary>
		public WorkspaceManagerTreeNodeModelBase Parent
		{
			get { return m_parent; }
			set { m_parent = value; }
		}
		public abstract string Label
		{
			get;
			set;
		}
		public abstract bool Expanded
		{
			get;
			set;
		}

		/// <summary>
		/// Called by Drop on the dragged node with the new tree parent.
		/// </summary>
		public abstract void UpdateWorkspace(WorkspaceManagerTreeNodeModelBase parent);
		public abstract int Copy(int id);
		#endregion
	}
	#endregion

	#region Class WorkspaceManagerWorkspaceTreeNodeModel
	/// <summary>
	/// Leaf node for one workspace element; it reads the element from its manager by id on each
	/// access.
	/// </summary>
	public class WorkspaceManagerWorkspaceTreeNodeModel : WorkspaceManagerTreeNodeModelBase
	{
		#region Constructors
		public WorkspaceManagerWorkspaceTreeNodeModel(int id, Syrofen.Framework.Manager.IWorkspaceManager workspaceManager, WorkspaceManagerTreeNodeModelBase parent) : base(Syrofen.Framework.Manager.WorkspaceManagerNodeType.Workspace, id, workspaceManager, parent)
		{}
		#endregion

		#region ITreeNodeModel implementation
		public override bool AllowDrop(ITreeNodeModel source)
		{
			return false;
		}
		/// <summary>
		/// All four permission checks use the same rule: the manager must be editable and not
		/// FactoryDefined.
		/// </summary>
		public override bool AllowNew()
		{
			if (!WorkspaceManager.IsEditable)
			{
				return false;
			}
			if (WorkspaceManager.WorkspaceManagerType == Syrofen.Framework.Manager.WorkspaceManagerType.FactoryDefined)
			{
				return false;
			}
			return true;
		}
		public override bool AllowEdit()
		{
			if (!WorkspaceManager.IsEditable)
			{
				return false;
			}
			if (WorkspaceManager.WorkspaceManagerType == Syrofen.Framework.Manager.WorkspaceManagerType.FactoryDefined)
			{
				return false;
			}
			return true;
		}
		public override bool AllowLabelEdit()
		{
			if (!WorkspaceManager.IsEditable)
			{
				return false;
			}
			if (WorkspaceManager.WorkspaceManagerType == Syrofen.Framework.Manager.WorkspaceManagerType.FactoryDefined)
			{
				return false;
			}
			return true;
		}
		public override bool AllowRemove()
		{
			if (!WorkspaceManager.IsEditable)
			{
				return false;
			}
			if (WorkspaceManager.WorkspaceManagerType == Syrofen.Framework.Manager.WorkspaceManagerType.FactoryDefined)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Workspaces are leaves: no children, and GetChildTreeNodeModels returns null rather than
		/// an empty array.
		/// </summary>
		public override bool GetHasChildren()
		{
			return false;
		}
		/// <summary>
		/// Image index 2 marks a workspace in a read-only manager; editable ones use 0.
		/// </summary>
		public override int GetIndexOfImage()
		{
			if (!WorkspaceManager.IsEditable)
			{
				return 2;
			}
			return 0;
		}
		public override ITreeNodeModel[] GetChildTreeNodeModels()
		{
			return null;
		}
		/// <summary>
		/// Builds the path root-first by walking Parent links and inserting each node at the front;
		/// for a workspace in a folder under a root the result is [root, folder, workspace].
		/// </summary>
		public override ITreeNodeModel[] GetNodeModelPath()
		{
			// The manager's element count is only the initial capacity of the list; the path
			// length is set by the parent chain.
			System.Collections.ArrayList workspacePath = new ArrayList(WorkspaceManager.Count);

			for(WorkspaceManagerTreeNodeModelBase node = this; node != null; node = node.Parent)
				workspacePath.Insert(0, node);

			return (ITreeNodeModel[])workspacePath.ToArray(typeof(ITreeNodeModel));
		}
		public override ITreeNodeModel[] GetParentNodeModelPath()
		{
			return GetNodeModelPath();
		}
		#endregion

		#region Support functions
		public override int Copy(int id)
		{
			return WorkspaceManager.Copy(id);
		}
		/// <summary>
		/// Label and Expanded read and write the live element, so edits go straight into the
		/// manager.
		/// </summary>
		public override string Label
		{
			get { return Workspace.Label; }
			set { Workspace.Label = value; }
		}
		public override bool Expanded
		{
			get { return Workspace.Expanded; }
			set { Workspace.Expanded = value; }
		}

		/// <summary>
		/// Looks the element up again on every access, so the result is null if the element has
		/// been deleted.
		/// </summary>
		private Syrofen.Framework.Manager.IWorkspaceElement Workspace
		{
			get 
			{
				return (Syrofen.Framework.Manager.IWorkspaceElement)WorkspaceManager.Element((int)Identifier);
			}
		}
		/// <summary>
		/// Records the new parent after a drop so later path lookups reflect the move.
		/// </summary>
		public override void UpdateWorkspace(WorkspaceManagerTreeNodeModelBase parent)
		{
			Parent = parent;
		}
		#endregion
	}
	#endregion
}


namespace Syrofen.Framework.Application
{
	/// <summary>
	/// Supplies an about box with a banner name, two capability flags and a license summary, all
	/// read from the application model.
	/// </summary>
	public class AboutBoxFormModel : SyrofenFormModel
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="Syrofen.Framework.Application.AboutBoxFormModel"/> class
		/// </summary>
		/// <param name="application">The application.</param>
		public AboutBoxFormModel(IApplicationModel application)
			: base("AboutBoxFormModel", application)
		{
		}

		#endregion

		#region Properties
		/// <summary>
		/// The name of the banner we intend to display
		/// </summary>
		public virtual string BannerName
		{
			// Lower-cases the application name with the invariant culture and appends a fixed
			// suffix: a name of "Editor" yields "editoraboutxmbanner".
			get { return ApplicationModel.Description.Name.ToLowerInvariant() + "aboutxmbanner"; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is mapping application model.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is mapping application model; otherwise, <c>false</c>.
		/// </value>
		public bool IsMappingApplicationModel
		{
			get
			{
				return ApplicationModel is Syrofen.Framework.Application.IMappingApplicationModelCore;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [supports in product feature level change].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [supports in product feature level change]; otherwise, <c>false</c>.
		/// </value>
		public bool SupportsInProductFeatureLevelChange
		{
			get
			{
				// The && makes the interface cast run only after the type check passes, so other
				// application models give false without throwing.
				return (ApplicationModel is LicensedApplicationModel && ((ILicensedApplicationModel)ApplicationModel).SupportsInProductFeatureLevelChange);
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Licenses the info.
		/// </summary>
		public string LicenseInfo()
		{
			// Builds the text line by line from localized templates; each line except the last
			// ends in Environment.NewLine.
			String licenseInfo = TextManager.Current[@"hfa.LicenseInfo.UserName", new string[] { ApplicationModel.LicensedFeatureSet.RegisteredUser }] + Environment.NewLine;
			licenseInfo = licenseInfo + TextManager.Current[@"hfa.LicenseInfo.Company", new string[] { ApplicationModel.LicensedFeatureSet.RegisteredCompany }] + Environment.NewLine;

			// The site id line is added only when a client exists, IsLoggedIn reports Success with
			// a logged-in user, and GetUserInformation succeeds with non-null data.
			Syrofen.ConnectClientIntegration.ConnectClient cClient = ApplicationModel.LicensedFeatureSet.GetActiveCONNECTClient();
			if (cClient != null)
			{
				Syrofen.ConnectClientIntegration.EnumCONNECTClientErrorStatus stat;
				bool bIsLoggedIn;
				stat = cClient.IsLoggedIn(out bIsLoggedIn);
				if (stat == Syrofen.ConnectClientIntegration.EnumCONNECTClientErrorStatus.Success)
				{
					if (bIsLoggedIn)
					{
						Syrofen.ConnectClientIntegration.UserInformation userInfo = null;
						if ((cClient.GetUserInformation(ref userInfo)))
						{
							if (userInfo != null)
							{
								licenseInfo = licenseInfo + TextManager.Current["hfa.LicenseInfo.SiteId", new string[] { userInfo.UltimateID }] + Environment.NewLine;
							}
						}
					}
				}
			}

			licenseInfo = licenseInfo + TextManager.Current["hfa.LicenseInfo.LicenseType", new string[] { ApplicationModel.LicensedFeatureSet.DisplayLicenseType }] + Environment.NewLine;

			licenseInfo = licenseInfo + TextManager.Current["hfa.LicenseInfo.LicenseStatus", new string[] { ApplicationModel.LicensedFeatureSet.LicenseStatusString }] + Environment.NewLine;

			// Display size is shown only when there is an active license whose product offers
			// features.
			if (ApplicationModel.LicensedFeatureSet.GetActiveLicense() != null && ApplicationModel.LicensedFeatureSet.GetActiveLicense().Product.OffersFeatures)
			{
				licenseInfo = licenseInfo + TextManager.Current["hfa.LicenseInfo.DisplaySize", new string[] { ApplicationModel.LicensedFeatureSet.DisplaySize }] + Environment.NewLine;
			}

			// Yes or No is itself passed through TextManager so the answer is localized too.
			licenseInfo = licenseInfo + TextManager.Current["hfa.LicenseInfo.IsCheckedOut", new string[] { TextManager.Current[ApplicationModel.LicensedFeatureSet.IsCheckedOut ? "Yes" : "No"] }] + Environment.NewLine;

			bool b1;
			bool b2;
			b1 = (ApplicationModel.LicensedFeatureSet.GetLicenseStatus() == Syrofen.LicensingFacade.LicenseStatus.InGracePeriod);
			b2 = ApplicationModel.LicensedFeatureSet.IsCheckedOut;
			// The expiration date appears only during a grace period or while checked out, and is
			// the last line, so it has no trailing newline.
			if ((b1 || b2))
			{
				licenseInfo = licenseInfo + TextManager.Current["hfa.LicenseInfo.ExpirationDate", new string[] { ApplicationModel.LicensedFeatureSet.ExpirationDate }];
			}

			return licenseInfo;
		}


		#endregion
	}
}
