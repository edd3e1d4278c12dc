/*
 * Keeps a tree of the open projects, their folders and their worksheets, and turns tree edits into
 * edits of the project data. The roots are filled and emptied only through the project manager's
 * opened and removed events. Children are not cached: GetChildTreeNodeModels rebuilds them from
 * the project's folder and worksheet managers on each call, so any change to ParentFolderID shows
 * once a view asks again. Adding, renaming and removing a worksheet also posts to the application
 * model's support or domain event channel, so that other windows follow. Each worksheet node type
 * reaches its element manager through the WorksheetTypes table.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Adapting.ProjectExplorer
{
	/// <summary>
	/// The tree of the project explorer: a node for each open project, under it the project's
	/// folders and worksheets by their ParentFolderID (0 at the top of the project). Adding,
	/// renaming, moving and removing nodes edits the project's folders and worksheets.
	/// </summary>
	public class ProjectExplorerTreeEditorModel : TreeEditorModelBase
	{
		/// <summary>
		/// Supplies the project manager and the event channels that changes are posted on.
		/// </summary>
		private readonly IProjectApplicationModel m_projectApplicationModel;
		/// <summary>
		/// The tree's roots, one per open project in the order opened; only HandleProjectOpened
		/// adds to it and only HandleProjectRemoved takes from it.
		/// </summary>
		private readonly ArrayList m_projectNodes = new ArrayList();

		public ProjectExplorerTreeEditorModel(IMessageHandler amessageHandler, IProjectApplicationModel aprojectApplicationModel)
			: base(amessageHandler)
		{
			m_projectApplicationModel = aprojectApplicationModel;
			// These subscriptions are what fill the roots, so a project opened before this model
			// exists gets no node here.
			ProjectManager.ProjectOpened += new ProjectEventHandler(HandleProjectOpened);
			ProjectManager.ProjectRemoved += new ProjectEventHandler(HandleProjectRemoved);
			ProjectManager.ProjectRenamed += new ProjectEventHandler(HandleProjectRenamed);
		}

		public IProjectApplicationModel ProjectApplicationModel
		{
			get { return m_projectApplicationModel; }
		}

		public IProjectManager ProjectManager
		{
			get { return m_projectApplicationModel.ProjectManager; }
		}

		#region Worksheet commands

		/// <summary>
		/// Adds a worksheet of the given type to the current project, in the selected folder (or
		/// at the top of the project), and gives its node.
		/// </summary>
		public ITreeNodeModel HandleAddWorksheet(ProjectExplorerTreeNodeType atype)
		{
			// The parent may be a project, a folder, or the folder or project holding a selected
			// worksheet. Passing the Folder type adds a folder, because AddElementBasic handles
			// both.
			ProjectExplorerTreeNodeModel parent = ParentForNew();
			ITreeNodeModel added = AddElementBasic(parent, (int)atype);
			// Views are told after the element exists, using the parent's path so the node lands
			// under that parent.
			OnTreeNodeAdded(GetNodeModelPath(parent), added);
			return added;
		}

		/// <summary>
		/// Adds a copy of the selected worksheet beside it.
		/// </summary>
		public void DuplicateWorksheet()
		{
			// Does nothing when nothing is selected or the selection is a folder or a project.
			ProjectExplorerTreeNodeModel selected = SelectedNodeModel as ProjectExplorerTreeNodeModel;
			if (selected == null || selected.Identifier is FolderElement || selected.Identifier is FlowMasterProject)
				return;

			WorksheetElementManager manager = ManagerOf(selected);
			// Copy gives the new element's id, and the copy keeps the original's parent folder, so
			// the new node is a sibling.
			int id = manager.Copy(selected.ElementId);
			manager.Element(id).Label = NextLabel(selected.Project);
			((DomainApplicationModel)m_projectApplicationModel).SupportElementEventChannel.NotifyElementsAdded(manager.SupportElementTypeID, new HmIDCollection(new int[] { id }), selected.Project);
			// The copy gets a fresh label: a project that held four worksheets holds five after
			// Copy, so the label ends in "- 5".
			ProjectExplorerTreeNodeModel added = new ProjectExplorerTreeNodeModel((ProjectExplorerTreeNodeType)selected.Type, id, selected.Parent);
			OnTreeNodeAdded(GetNodeModelPath(selected.Parent), added);
		}

		/// <summary>
		/// Makes the project of the selected node the current project.
		/// </summary>
		public void TreeNodeSelectionChangedHandler(TreeNodeSelectionChangedEventArgs e)
		{
			// Only a selected node of another project changes CurrentProject. A non-node
			// selection, or one with no project, leaves it as it is.
			ProjectExplorerTreeNodeModel node = e.Selection as ProjectExplorerTreeNodeModel;
			if (node != null && node.Project != null && ProjectManager.CurrentProject != node.Project)
				ProjectManager.CurrentProject = node.Project;
		}

		/// <summary>
		/// Reads every project's folders and worksheets again.
		/// </summary>
		public void RefreshProjectExplorer()
		{
			// Only a LabelChanged notice is raised for each project root; the children a view then
			// asks for are rebuilt from the data anyway.
			foreach (ProjectExplorerTreeProjectNodeModel node in m_projectNodes)
				OnTreeNodeChanged(GetNodeModelPath(node), TreeNodeChangedType.LabelChanged);
		}

		#endregion

		#region TreeEditorModelBase

		public override bool SupportsCheckBoxes
		{
			get { return false; }
		}

		public override bool SupportsDragDrop
		{
			get { return true; }
		}

		public override string Label
		{
			get { return TextManager.Current["fmProjectExplorer"]; }
		}

		/// <summary>
		/// Tree edits go straight into the elements, so there is never anything pending to commit.
		/// </summary>
		public override bool IsDirty
		{
			get { return false; }
		}

		public override int Commit()
		{
			return 0;
		}

		public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
		{
			ProjectExplorerTreeNodeModel source = asourceNodemodel as ProjectExplorerTreeNodeModel;
			ProjectExplorerTreeNodeModel target = atargetNodeModel as ProjectExplorerTreeNodeModel;
			// Projects never move, and a node never moves into another project.
			if (source == null || target == null || source.Type == (int)ProjectExplorerTreeNodeType.Project || source.Project != target.Project)
				return false;
			// Only a project or a folder can receive a drop; a worksheet cannot.
			if (target.Type != (int)ProjectExplorerTreeNodeType.Project && target.Type != (int)ProjectExplorerTreeNodeType.Folder)
				return false;
			// A folder is not moved into itself or into one of its own folders.
			for (ProjectExplorerTreeNodeModel node = target; node != null; node = node.Parent)
				if (node.CompareTo(source) == 0)
					return false;
			// Getting here means the walk from the target up to the root never met the source. For
			// example, dragging folder A onto its own subfolder B meets A on the way up and is
			// refused.
			return true;
		}

		public override bool AllowEdit(ITreeNodeModel anodeModel)
		{
			// Only worksheets open for editing.
			return anodeModel != null && anodeModel.Type != (int)ProjectExplorerTreeNodeType.Project && anodeModel.Type != (int)ProjectExplorerTreeNodeType.Folder;
		}

		public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
		{
			// Folders and worksheets can be renamed, projects cannot.
			return anodeModel != null && anodeModel.Type != (int)ProjectExplorerTreeNodeType.Project;
		}

		public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
		{
			// New nodes are never created through the base's add path; this model adds them only
			// through HandleAddWorksheet and DuplicateWorksheet.
			return false;
		}

		public override bool AllowRemove(ITreeNodeModel anodeModel)
		{
			// Folders and worksheets can be removed, projects cannot.
			return anodeModel != null && anodeModel.Type != (int)ProjectExplorerTreeNodeType.Project;
		}

		public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
		{
			return null;
		}

		public override bool GetChecked(ITreeNodeModel anodeModel)
		{
			return false;
		}

		public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
		{
			// The cast throws for a node of any other class.
			ProjectExplorerTreeNodeModel parent = (ProjectExplorerTreeNodeModel)aparentNodeModel;
			// Worksheets are leaves.
			if (parent.Type != (int)ProjectExplorerTreeNodeType.Project && parent.Type != (int)ProjectExplorerTreeNodeType.Folder)
				return new ITreeNodeModel[0];

			FlowMasterDomainDataSet dataSet = parent.Project.FlowMasterDomainDataSet;
			ArrayList children = new ArrayList();
			FolderElementManager folders = dataSet.FolderElementManager;
			// Folders come first, then the worksheets grouped by type in the Hashtable's
			// enumeration order, which has no defined order.
			foreach (int id in folders.ElementIDs())
			{
				FolderElement folder = (FolderElement)folders.Element(id);
				if (folder.ParentFolderID == parent.ElementId)
					children.Add(new ProjectExplorerTreeNodeModel(ProjectExplorerTreeNodeType.Folder, folder, parent));
			}
			foreach (DictionaryEntry entry in WorksheetTypes)
			{
				WorksheetElementManager manager = (WorksheetElementManager)dataSet.SupportElementManager((int)entry.Value);
				foreach (int id in manager.ElementIDs())
				{
					// The field value comes back as an object, hence Convert.ToInt32. Nodes built
					// here only ever carry types that are keys of WorksheetTypes.
					if (Convert.ToInt32(manager.ParentFolderIDField.GetValue(id)) == parent.ElementId)
						children.Add(new ProjectExplorerTreeNodeModel((ProjectExplorerTreeNodeType)entry.Key, id, parent));
				}
			}
			return (ITreeNodeModel[])children.ToArray(typeof(ITreeNodeModel));
		}

		public override bool GetHasChildren(ITreeNodeModel anodeModel)
		{
			// Builds the whole child list just to count it, so each call scans all of the
			// project's folders and worksheets.
			return GetChildTreeNodeModels(anodeModel).Length > 0;
		}

		/// <summary>
		/// Math.Max puts any negative type on image 0.
		/// </summary>
		public override int GetIndexOfImage(ITreeNodeModel anodeModel)
		{
			// The images follow the order of the node types.
			return Math.Max(0, anodeModel.Type);
		}

		public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
		{
			// Projects always open expanded, folders as their stored flag says, and worksheets
			// never.
			if (anodeModel.Type == (int)ProjectExplorerTreeNodeType.Project)
				return true;
			if (anodeModel.Type == (int)ProjectExplorerTreeNodeType.Folder)
				return ((FolderElement)anodeModel.Identifier).IsFolderExpanded != 0;
			return false;
		}

		public override string GetLabel(ITreeNodeModel anodeModel)
		{
			return ((ProjectExplorerTreeNodeModel)anodeModel).Label;
		}

		public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
		{
			ArrayList path = new ArrayList();
			// Inserting at the front makes the path run from the root down, for example project,
			// folder, worksheet.
			for (ProjectExplorerTreeNodeModel node = (ProjectExplorerTreeNodeModel)anodeModel; node != null; node = node.Parent)
				path.Insert(0, node);
			return (ITreeNodeModel[])path.ToArray(typeof(ITreeNodeModel));
		}

		public override ITreeNodeModel[] GetRootTreeNodeModels()
		{
			// A new array each time, so callers cannot change the root list.
			return (ITreeNodeModel[])m_projectNodes.ToArray(typeof(ITreeNodeModel));
		}

		public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
		{
			// Only folders remember their expansion, stored on the folder element as 1 or 0 and
			// read back by GetInitiallyExpanded.
			if (anodeModel.Type == (int)ProjectExplorerTreeNodeType.Folder)
				((FolderElement)anodeModel.Identifier).IsFolderExpanded = aboolexpanded ? 1 : 0;
		}

		protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
		{
			ProjectExplorerTreeNodeModel parent = (ProjectExplorerTreeNodeModel)aparentNodeModel;
			FlowMasterProject project = parent.Project;
			// atype must be Folder or a key of WorksheetTypes; any other type has no manager entry
			// and cannot be looked up.
			if (atype == (int)ProjectExplorerTreeNodeType.Folder)
			{
				FolderElementManager folders = project.FolderElementManager;
				FolderElement folder = (FolderElement)folders.Element(folders.Add());
				// The parent node's ElementId becomes the folder's parent, which is how
				// GetChildTreeNodeModels later finds it.
				folder.ParentFolderID = parent.ElementId;
				folder.Label = TextManager.Current["fmNewFolder"];
				// Marks the project changed, as for a new worksheet below.
				((DomainApplicationModel)m_projectApplicationModel).SupportElementEventChannel.NotifyElementsAdded(folders.SupportElementTypeID, new HmIDCollection(new int[] { folder.Id }), project);
				return new ProjectExplorerTreeNodeModel(ProjectExplorerTreeNodeType.Folder, folder, parent);
			}

			WorksheetElementManager manager = (WorksheetElementManager)project.FlowMasterDomainDataSet.SupportElementManager((int)WorksheetTypes[(ProjectExplorerTreeNodeType)atype]);
			int id = manager.Add();
			// The parent is set before the notice below, so anyone handling it sees the worksheet
			// already in place.
			manager.ParentFolderIDField.SetValue(id, parent.ElementId);
			manager.Element(id).Label = NextLabel(project);
			// The application model marks the project changed on this, as for the other edits (on the
			// support channel: the open worksheets' editor models would move to it on the domain one).
			((DomainApplicationModel)m_projectApplicationModel).SupportElementEventChannel.NotifyElementsAdded(manager.SupportElementTypeID, new HmIDCollection(new int[] { id }), project);
			return new ProjectExplorerTreeNodeModel((ProjectExplorerTreeNodeType)atype, id, parent);
		}

		protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
		{
			ProjectExplorerTreeNodeModel source = (ProjectExplorerTreeNodeModel)asourceNodeModel;
			// The target's ElementId becomes the new parent folder id, so dropping onto a project
			// node places the item at the project's top. No event is posted here.
			int folderId = ((ProjectExplorerTreeNodeModel)atargetNodeModel).ElementId;
			if (source.Identifier is FolderElement)
				((FolderElement)source.Identifier).ParentFolderID = folderId;
			else
				ManagerOf(source).ParentFolderIDField.SetValue(source.ElementId, folderId);
		}

		protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
		{
			// The parent's path, from the project root down.
			return GetNodeModelPath(((ProjectExplorerTreeNodeModel)anodeModel).Parent);
		}

		protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
		{
			// Children are removed before the node itself, depth first, so a nested folder's
			// worksheets each get their own removal notice.
			ProjectExplorerTreeNodeModel node = (ProjectExplorerTreeNodeModel)anodeModel;
			// A folder goes with everything in it.
			foreach (ProjectExplorerTreeNodeModel child in GetChildTreeNodeModels(node))
				RemoveElementBasic(child);
			// Folders are deleted without posting any event; only worksheets post one.
			if (node.Identifier is FolderElement)
				node.Project.FolderElementManager.Delete(node.ElementId);
			else
			{
				WorksheetElementManager manager = ManagerOf(node);
				manager.Delete(node.ElementId);
				// The worksheet's window closes on this (FlowMasterForm.HandleElementsChanged).
				((DomainApplicationModel)m_projectApplicationModel).DomainElementEventChannel.NotifyElementsRemoved(manager.SupportElementTypeID, new HmIDCollection(new int[] { node.ElementId }), node.Project);
			}
			return true;
		}

		protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
		{
		}

		protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
		{
			ProjectExplorerTreeNodeModel node = (ProjectExplorerTreeNodeModel)anodeModel;
			// The label is stored exactly as given.
			ElementOf(node).Label = alabel;
			// An open worksheet window takes the new label into its title (WorksheetForm.EditorModel_ItemsChanged).
			if (!(node.Identifier is FolderElement))
				((DomainApplicationModel)m_projectApplicationModel).DomainElementEventChannel.NotifyElementsModified(ManagerOf(node).SupportElementTypeID, new HmIDCollection(new int[] { node.ElementId }), new HmIDCollection(), node.Project);
			return true;
		}

		protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
		{
			// Whitespace only counts as empty; the trim is used only for the test, so " A " passes
			// and is kept as typed.
			if (alabel == null || alabel.Trim().Length == 0)
			{
				aerror = TextManager.Current["fmLabelCannotBeEmpty"];
				return false;
			}
			return true;
		}

		#endregion

		#region Support

		/// <summary>
		/// The support element type of the worksheets of each node type.
		/// </summary>
		private static readonly Hashtable WorksheetTypes = NewWorksheetTypes();

		/// <summary>
		/// Keys are worksheet node types and values are support element types. Project, Folder and
		/// IrregularPipeWorksheet are not keys.
		/// </summary>
		private static Hashtable NewWorksheetTypes()
		{
			Hashtable types = new Hashtable();
			types[ProjectExplorerTreeNodeType.RectangularWorksheet] = FlowMasterSupportElementTypes.RectangularChannel;
			types[ProjectExplorerTreeNodeType.TriangularWorksheet] = FlowMasterSupportElementTypes.TriangularChannel;
			types[ProjectExplorerTreeNodeType.TrapezoidalWorksheet] = FlowMasterSupportElementTypes.TrapezoidalChannel;
			types[ProjectExplorerTreeNodeType.CircularWorksheet] = FlowMasterSupportElementTypes.CircularChannel;
			types[ProjectExplorerTreeNodeType.PressurePipeWorksheet] = FlowMasterSupportElementTypes.PressurePipe;
			types[ProjectExplorerTreeNodeType.IrregularWorksheet] = FlowMasterSupportElementTypes.IrregularChannel;
			types[ProjectExplorerTreeNodeType.GutterWorksheet] = FlowMasterSupportElementTypes.GutterChannel;
			types[ProjectExplorerTreeNodeType.GenericOrificeWorksheet] = FlowMasterSupportElementTypes.GenericOrifice;
			types[ProjectExplorerTreeNodeType.CircularOrificeWorksheet] = FlowMasterSupportElementTypes.CircularOrifice;
			types[ProjectExplorerTreeNodeType.RectangularOrificeWorksheet] = FlowMasterSupportElementTypes.RectangularOrifice;
			types[ProjectExplorerTreeNodeType.RectangularWeirWorksheet] = FlowMasterSupportElementTypes.RectangularWeir;
			types[ProjectExplorerTreeNodeType.VNotchWeirWorksheet] = FlowMasterSupportElementTypes.VNotchWeir;
			types[ProjectExplorerTreeNodeType.CipollettiWeirWorksheet] = FlowMasterSupportElementTypes.CipollettiWeir;
			types[ProjectExplorerTreeNodeType.GenericWeirWorksheet] = FlowMasterSupportElementTypes.GenericWeir;
			types[ProjectExplorerTreeNodeType.BroadCrestedWeirWorksheet] = FlowMasterSupportElementTypes.BroadCrested;
			types[ProjectExplorerTreeNodeType.CombinationInletInSagWorksheet] = FlowMasterSupportElementTypes.CombinationInletInSag;
			types[ProjectExplorerTreeNodeType.CombinationInletOnGradeWorksheet] = FlowMasterSupportElementTypes.CombinationInletOnGrade;
			types[ProjectExplorerTreeNodeType.CurbInletInSagWorksheet] = FlowMasterSupportElementTypes.CurbInletInSag;
			types[ProjectExplorerTreeNodeType.CurbInletOnGradeWorksheet] = FlowMasterSupportElementTypes.CurbInletOnGrade;
			types[ProjectExplorerTreeNodeType.DitchInletInSagWorksheet] = FlowMasterSupportElementTypes.DitchInletInSag;
			types[ProjectExplorerTreeNodeType.DitchInletOnGradeWorksheet] = FlowMasterSupportElementTypes.DitchInletOnGrade;
			types[ProjectExplorerTreeNodeType.GrateInletInSagWorksheet] = FlowMasterSupportElementTypes.GrateInletInSag;
			types[ProjectExplorerTreeNodeType.GrateInletOnGradeWorksheet] = FlowMasterSupportElementTypes.GrateInletOnGrade;
			types[ProjectExplorerTreeNodeType.SlotInletInSagWorksheet] = FlowMasterSupportElementTypes.SlotInletInSag;
			types[ProjectExplorerTreeNodeType.SlotInletOnGradeWorksheet] = FlowMasterSupportElementTypes.SlotInletOnGrade;
			types[ProjectExplorerTreeNodeType.BoxSectionWorksheet] = FlowMasterSupportElementTypes.Box;
			types[ProjectExplorerTreeNodeType.EllipseSectionWorksheet] = FlowMasterSupportElementTypes.Ellipse;
			types[ProjectExplorerTreeNodeType.ParabolicWorksheet] = FlowMasterSupportElementTypes.Parabolic;
			return types;
		}

		/// <summary>
		/// The folder or worksheet that a node shows.
		/// </summary>
		internal static IModelingElement ElementOf(ProjectExplorerTreeNodeModel anode)
		{
			// A folder node holds the folder element itself, while a worksheet node is looked up
			// by its id.
			if (anode.Identifier is FolderElement)
				return (FolderElement)anode.Identifier;
			return ManagerOf(anode).Element(anode.ElementId);
		}

		private static WorksheetElementManager ManagerOf(ProjectExplorerTreeNodeModel anode)
		{
			ProjectExplorerTreeNodeType type = (ProjectExplorerTreeNodeType)anode.Type;
			// Irregular pipe worksheets share the irregular channel manager, since their type has
			// no entry of its own.
			if (type == ProjectExplorerTreeNodeType.IrregularPipeWorksheet)
				type = ProjectExplorerTreeNodeType.IrregularWorksheet;
			return (WorksheetElementManager)anode.Project.FlowMasterDomainDataSet.SupportElementManager((int)WorksheetTypes[type]);
		}

		/// <summary>
		/// The selected folder or project, the folder or project of the selected worksheet, or the
		/// current project's node.
		/// </summary>
		private ProjectExplorerTreeNodeModel ParentForNew()
		{
			ProjectExplorerTreeNodeModel selected = SelectedNodeModel as ProjectExplorerTreeNodeModel;
			// A selection in a project other than the current one is ignored, so the current
			// project's node is used.
			if (selected != null && selected.Project == ProjectManager.CurrentProject)
			{
				if (selected.Type == (int)ProjectExplorerTreeNodeType.Project || selected.Type == (int)ProjectExplorerTreeNodeType.Folder)
					return selected;
				return selected.Parent;
			}
			// Null if the current project has no node in the list.
			return ProjectNode(ProjectManager.CurrentProject);
		}

		private ProjectExplorerTreeProjectNodeModel ProjectNode(IProject aproject)
		{
			// Interfaces cannot overload ==, so this is a reference comparison, and the first node
			// holding that same project object wins.
			foreach (ProjectExplorerTreeProjectNodeModel node in m_projectNodes)
				if (node.Project == aproject)
					return node;
			return null;
		}

		/// <summary>
		/// "Worksheet - n", n one more than the worksheets the project has.
		/// </summary>
		private string NextLabel(FlowMasterProject aproject)
		{
			// Counts every worksheet type, after the new element has been added. For example, two
			// existing worksheets plus the one just added give "- 3".
			int count = 0;
			foreach (FlowMasterSupportElementTypes type in WorksheetTypes.Values)
				count += aproject.FlowMasterDomainDataSet.SupportElementManager((int)type).Count;
			return TextManager.Current["fmWorksheet"] + " - " + count;
		}

		/// <summary>
		/// A project gets its node once its store is open (a new project or one read from a file).
		/// </summary>
		private void HandleProjectOpened(object aobject, ProjectEventArgs apea)
		{
			// A project already in the list is not added again.
			if (ProjectNode(apea.Project) != null)
				return;
			// The cast requires a FlowMasterProject.
			ProjectExplorerTreeProjectNodeModel node = new ProjectExplorerTreeProjectNodeModel((FlowMasterProject)apea.Project);
			m_projectNodes.Add(node);
			// An empty path means the node is a root.
			OnTreeNodeAdded(new ITreeNodeModel[0], node);
		}

		private void HandleProjectRemoved(object aobject, ProjectEventArgs apea)
		{
			ProjectExplorerTreeProjectNodeModel node = ProjectNode(apea.Project);
			if (node == null)
				return;
			// The path is taken while the node is still listed, so the removal notice can name it.
			ITreeNodeModel[] path = GetNodeModelPath(node);
			m_projectNodes.Remove(node);
			// The selection is dropped if it belonged to the closed project, so it does not keep
			// pointing into that project.
			if (SelectedNodeModel is ProjectExplorerTreeNodeModel && ((ProjectExplorerTreeNodeModel)SelectedNodeModel).Project == apea.Project)
				m_selectedNodeModel = null;
			OnTreeNodeRemoved(new ITreeNodeModel[0], path);
		}

		private void HandleProjectRenamed(object aobject, ProjectEventArgs apea)
		{
			ProjectExplorerTreeProjectNodeModel node = ProjectNode(apea.Project);
			// A project node's label follows its project, so only a label notice is needed.
			if (node != null)
				OnTreeNodeChanged(GetNodeModelPath(node), TreeNodeChangedType.LabelChanged);
		}

		#endregion
	}
}
