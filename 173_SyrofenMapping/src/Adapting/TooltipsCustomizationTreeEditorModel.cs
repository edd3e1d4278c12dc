/*
 * Drives a tree editor over three tooltips workspace managers, the current project's, the shared
 * one and the predefined one, and shows each as a root node. Most editor questions are passed to
 * the node models by casting them to TooltipsCustomizationTreeNodeModelBase, and a null node gets
 * a false, empty or zero answer. The root array is rebuilt from the project event channel when a
 * project opens or changes and emptied when it closes, and the whole tree is refreshed each time.
 * Copying, activating a workspace and the add menu work on the managers directly and then raise
 * change notifications.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Mapping.Adapting
{
  #region TooltipsCustomizationTreeEditorModel

  public class TooltipsCustomizationTreeEditorModel : TreeEditorModelBase
  {
    #region Fields

    private Syrofen.Framework.Application.IDomainApplicationModel m_applicationModel;
    private IProjectEventChannel m_projectEventChannel;

    /// <summary>
    /// Starts empty, so GetRootTreeNodeModels has an array before any project is loaded; it is
    /// always replaced as a whole and never edited in place.
    /// </summary>
    private ITreeNodeModel[] m_rootNodes = new ITreeNodeModel[0];

    #endregion //Fields

    #region Constructors

    public TooltipsCustomizationTreeEditorModel(IMessageHandler msgHandler,
                                                Syrofen.Framework.Application.IDomainApplicationModel aapplicationModel,
                                                IProjectEventChannel projectEventChannel)
      : base(msgHandler)
    {
      m_applicationModel = aapplicationModel;
      m_projectEventChannel = projectEventChannel;

      // The roots are built before the handlers are attached, so the tree already shows the
      // project that is current at construction.
      CreateRootNodes(ApplicationModel.ProjectManager.CurrentProject);

      InitializeEvents();
    }

    #endregion //Constructors

    #region Methods

    /// <summary>
    /// The cast expects the current project to derive from ProjectBase.
    /// </summary>
    public void MakeProjectDirty()
    {
      ((ProjectBase)ApplicationModel.ProjectManager.CurrentProject).MakeDirty();
    }

    #region Overridden Public Methods

    public override void Dispose()
    {
      // Unsubscribing first means project events no longer reach this model once it is disposed.
      DisposeEvents();

      base.Dispose();
    }

    public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
    {
      // The target node decides, by comparing its own manager with the source node's.
      return ((TooltipsCustomizationTreeNodeModelBase)atargetNodeModel).AllowDrop(asourceNodemodel);
    }

    public override bool AllowEdit(ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return false;
      }

      return ((TooltipsCustomizationTreeNodeModelBase)anodeModel).AllowEdit();
    }

    public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return false;
      }
      return ((TooltipsCustomizationTreeNodeModelBase)anodeModel).AllowLabelEdit();
    }

    /// <summary>
    /// A null parent is answered with false.
    /// </summary>
    public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
    {
      if (null == aparentNodeModelOrNull)
      {
        return false;
      }
      return ((TooltipsCustomizationTreeNodeModelBase)aparentNodeModelOrNull).AllowNew();
    }

    public override bool AllowRemove(ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return false;
      }
      return ((TooltipsCustomizationTreeNodeModelBase)anodeModel).AllowRemove();
    }

    public bool AllowDuplicate(ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return false;
      }

      // Roots and folders are refused here before the node is asked, so only other node kinds
      // reach their own AllowDuplicate.
      if (anodeModel is TooltipsCustomizationRootTreeNodeModel)
      {
        return false;
      }

      if (anodeModel is TooltipsCustomizationFolderTreeNodeModel)
      {
        return false;
      }

      return ((TooltipsCustomizationTreeNodeModelBase)anodeModel).AllowDuplicate();
    }

    public bool AllowResetToFactory(ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return false;
      }

      TooltipsCustomizationTreeNodeModelBase tooltipsCustomizationTreeNodeModelBase =  (TooltipsCustomizationTreeNodeModelBase)anodeModel;
      // Reset is offered only for workspace nodes whose manager is factory-defined; folders and
      // roots there get false.
      if ((anodeModel is TooltipsCustomizationWorkspaceTreeNodeModel) &&
        tooltipsCustomizationTreeNodeModelBase.TooltipsWorkspaceManager.WorkspaceManagerType == WorkspaceManagerType.FactoryDefined)
      {
        return true;
      }

      return false;
    }

    public override bool GetHasChildren(ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return false;
      }
      return ((TooltipsCustomizationTreeNodeModelBase)anodeModel).GetHasChildren();
    }

    public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
    {
      return ((TooltipsCustomizationTreeNodeModelBase)aparentNodeModel).GetChildTreeNodeModels();
    }

    public override int GetIndexOfImage(ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return 0;
      }
      return ((TooltipsCustomizationTreeNodeModelBase)anodeModel).GetIndexOfImage();
    }

    public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return false;
      }
      return ((TooltipsCustomizationTreeNodeModelBase)anodeModel).Expanded;
    }

    public void Copy(ITreeNodeModel targetNodeModel, ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return;
      }

      if (null == targetNodeModel)
      {
        return;
      }

      TooltipsCustomizationTreeNodeModelBase sourceNodeModel = (TooltipsCustomizationTreeNodeModelBase)anodeModel;
      TooltipsCustomizationTreeNodeModelBase targetNode = (TooltipsCustomizationTreeNodeModelBase)targetNodeModel;

      IWorkspaceTooltipsManager workspaceManager = targetNode.TooltipsWorkspaceManager;

      // The source element is found through the source node's own manager, since the target node
      // may belong to another manager.
      IWorkspaceTooltipsElement workspace =
        (IWorkspaceTooltipsElement)(sourceNodeModel.TooltipsWorkspaceManager.Element((int)(sourceNodeModel.Identifier)));

      // The clone is bound to the target's manager and placed under the target node's id before it
      // is added there; the cast expects the concrete WorkspaceTooltips type.
      IWorkspaceTooltipsElement workspaceClone = (IWorkspaceTooltipsElement)(workspace.Clone(true));
      ((WorkspaceTooltips)workspaceClone).ResetManager(workspaceManager);

      workspaceClone.ParentID = (int)(targetNodeModel.Identifier);
      workspaceManager.Add(workspaceClone);

      // An empty path with TreeNodeChangedType.All asks listeners to refresh the whole tree
      // instead of one branch.
      OnTreeNodeChanged(new ITreeNodeModel[0]{}, TreeNodeChangedType.All);
    }

    public void CopyElement(ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return;
      }

      ((TooltipsCustomizationTreeNodeModelBase)anodeModel).Copy((int)(anodeModel.Identifier));

      // After the node's own Copy runs, the parent's children are listed again and the last one is
      // reported as the added node; under a folder that is its last workspace, because folders are
      // listed first.
      ITreeNodeModel nodeModel = ((TooltipsCustomizationTreeNodeModelBase)anodeModel).Parent;
      ITreeNodeModel[] weirdTreeNodeModels = this.GetChildTreeNodeModels(nodeModel);

      this.OnTreeNodeAdded(this.GetParentNodeModelPath(((TooltipsCustomizationTreeNodeModelBase)anodeModel).Parent), weirdTreeNodeModels[weirdTreeNodeModels.Length - 1]);
    }

    public override bool GetChecked(ITreeNodeModel anodeModel)
    {
      return false;
    }
    
    public override string GetLabel(ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return string.Empty;
      }
      return ((TooltipsCustomizationTreeNodeModelBase)anodeModel).Label;
    }

    public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
    {
      if (null == anodeModel)
      {
        return;
      }
      ((TooltipsCustomizationTreeNodeModelBase)anodeModel).Expanded = aboolexpanded;
    }

    public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return new ITreeNodeModel[0];
      }
      return ((TooltipsCustomizationTreeNodeModelBase)anodeModel).GetNodeModelPath();
    }

    public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
    {
      // Builds a two-entry submenu whose commands act on SelectedNodeModel, not on the node passed
      // in.
      ICompositeCommandItem addNewCommandItem = new CompositeCommandItem(TextManager.Current["hfe.menu.CompositeCommandItemCommandItemForAddNew"]);
      addNewCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["workspacefolder"],
        new SimpleCommand(AddFolder)));
      addNewCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["Workspace"],
        new SimpleCommand(AddWorkspace)));

      return addNewCommandItem;
    }

    public override int Commit()
    {
      // Changes go straight to the managers, so there is nothing to commit, and IsDirty stays
      // false.
      return 0;
    }

    public override ITreeNodeModel[] GetRootTreeNodeModels()
    {
      return m_rootNodes;
    }

    public override bool SupportsCheckBoxes
    {
      get { return false; }
    }

    public override bool SupportsDragDrop
    {
      get { return true; }
    }

    public override bool IsDirty
    {
      get { return false; }
    }

    public override string Label
    {
      get { return string.Empty; }
    }

    public void SetActiveWorkspace(ITreeNodeModel anodeModel)
    {
      TooltipsCustomizationTreeNodeModelBase tooltipsNodeModel = (TooltipsCustomizationTreeNodeModelBase)anodeModel;

      // The active workspace is stored on the project's manager as an id together with the node's
      // manager type, whichever manager the node comes from.
      TooltipsProjectWorkspaceManager.LocalActiveWorkspaceID = (int)(tooltipsNodeModel.Identifier);
      TooltipsProjectWorkspaceManager.LocalActiveWorkspaceManagerType = tooltipsNodeModel.TooltipsWorkspaceManager.WorkspaceManagerType;

      this.OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.All);
      // The whole tree is refreshed before the node is selected.
      this.SelectedNodeModel = anodeModel;
    }

    #endregion //Overridden Public Methods

    #region Overridden Internal Methods

    protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
    {
      if (null == anodeModel)
      {
        return false;
      }

      if (null == alabel)
      {
        return false;
      }

      // An empty label is refused and the node keeps its old label.
      if (((0 == alabel.Length) || (alabel == string.Empty)))
      {
        return false;
      }

      ((TooltipsCustomizationTreeNodeModelBase)anodeModel).Label = alabel;
      return true;
    }

    protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
    {
      if (null == aparentNodeModel)
      {
        return null;
      }

      // The int type code is cast back to WorkspaceManagerNodeType, and the node returns null when
      // its AllowNew is false.
      return ((TooltipsCustomizationTreeNodeModelBase)aparentNodeModel).Add((WorkspaceManagerNodeType)atype);
    }

    protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return new ITreeNodeModel[0];
      }
      return ((TooltipsCustomizationTreeNodeModelBase)anodeModel).GetParentNodeModelPath();
    }

    protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
    {
      if (null == anodeModel)
      {
        return false;
      }

      return ((TooltipsCustomizationTreeNodeModelBase)anodeModel).Remove();
    }

    /// <summary>
    /// Any label passes here for a non-null node; empty labels are stopped in SetLabelBasic.
    /// </summary>
    protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
    {
      if (null == anodeModel)
      {
        return false;
      }
      return true;
    }

    protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
    {
      // There are no checked boxes for this guy
    }

    /// <summary>
    /// The target node rewrites the source element's ParentID and reparents the source node.
    /// </summary>
    protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
    {
      ((TooltipsCustomizationTreeNodeModelBase)atargetNodeModel).Drop(asourceNodeModel);
    }
    #endregion //Overridden Internal Methods

    #region Private Methods

    private void InitializeEvents()
    {
      ProjectEventChannel.ProjectOpened += ProjectEventChannel_ProjectOpened;
      ProjectEventChannel.ProjectChanged += ProjectEventChannel_ProjectChanged;
      ProjectEventChannel.ProjectClosed += ProjectEventChannel_ProjectClosed;
    }

    private void DisposeEvents()
    {
      ProjectEventChannel.ProjectOpened -= ProjectEventChannel_ProjectOpened;
      ProjectEventChannel.ProjectChanged -= ProjectEventChannel_ProjectChanged;
      ProjectEventChannel.ProjectClosed -= ProjectEventChannel_ProjectClosed;
    }

    /// <summary>
    /// Only an IDomainProject rebuilds the roots; for anything else the current array stays, which
    /// is empty on the first build.
    /// </summary>
    private void CreateRootNodes(IProject project)
    {
      if (!(project is IDomainProject))
      {
        return;
      }
      
      m_rootNodes = new ITreeNodeModel[3];
      IWorkspaceTooltipsManager projectTooltipsWorkspaceManager = ((IMappingProject)project).TooltipsProjectWorkspaceManager;
      IWorkspaceTooltipsManager sharedTooltipsWorkspaceManager = ((IMappingApplicationModel)ApplicationModel).TooltipsSharedWorkspaceManager;
      IWorkspaceTooltipsManager predefinedTooltipsWorkspaceManager = ((IMappingApplicationModel)ApplicationModel).TooltipsPredefinedWorkspaceManager;
      
      // The roots get ids -1, -2 and -3 and are ordered project, shared, predefined.
      m_rootNodes[0] = new TooltipsCustomizationRootTreeNodeModel(-1, projectTooltipsWorkspaceManager);
      m_rootNodes[1] = new TooltipsCustomizationRootTreeNodeModel(-2, sharedTooltipsWorkspaceManager);
      m_rootNodes[2] = new TooltipsCustomizationRootTreeNodeModel(-3, predefinedTooltipsWorkspaceManager);

      OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.All);
    }

    #endregion //Private Methods

    #region Convenience Properties

    private IDomainApplicationModel ApplicationModel
    {
      get { return m_applicationModel; }
    }

    private IProjectEventChannel ProjectEventChannel
    {
      get { return m_projectEventChannel; }
    }

    /// <summary>
    /// Read from the current project on each access, so it follows project switches without a
    /// rebuild.
    /// </summary>
    private IWorkspaceTooltipsManager TooltipsProjectWorkspaceManager
    {
      get { return (ApplicationModel.ProjectManager.CurrentProject as IMappingProject).TooltipsProjectWorkspaceManager; }
    }

    private IWorkspaceTooltipsManager TooltipsSharedWorkspaceManager
    {
      get { return ((IMappingApplicationModel)ApplicationModel).TooltipsSharedWorkspaceManager; }
    }

    private IWorkspaceTooltipsManager TooltipsPredefinedWorkspaceManager
    {
      get { return ((IMappingApplicationModel)ApplicationModel).TooltipsPredefinedWorkspaceManager; }
    }

    #endregion //Convenience Properties

    #region Event Handlers

    private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
    {
      CreateRootNodes(apea.Project);
    }

    private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
    {
      // Based on New vs. Old Project project.IsOpen
      if ((apea.Project != null) && (apea.Project.IsOpen))
      {
        CreateRootNodes(apea.Project);
      }
      else
      {
        m_rootNodes = new ITreeNodeModel[0];
      }
      OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.All);
    }

    private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
    {
      // Clear Tree
      m_rootNodes = new ITreeNodeModel[0];
      OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.All);
    }

    private void AddFolder()
    {
      ITreeNodeModel selectedNodeModel = SelectedNodeModel;
      // When a workspace is selected, the new folder goes next to it in its parent.
      if (selectedNodeModel.Type == (int)WorkspaceManagerNodeType.Workspace)
      {
        selectedNodeModel = ((TooltipsCustomizationTreeNodeModelBase)selectedNodeModel).Parent;
      }
      AddElement(selectedNodeModel, (int)WorkspaceManagerNodeType.Folder);
    }

    private void AddWorkspace()
    {
      ITreeNodeModel selectedNodeModel = SelectedNodeModel;
      // Same redirect as AddFolder, so a new workspace also goes next to a selected workspace.
      if (selectedNodeModel.Type == (int)WorkspaceManagerNodeType.Workspace)
      {
        selectedNodeModel = ((TooltipsCustomizationTreeNodeModelBase)selectedNodeModel).Parent;
      }
      AddElement(selectedNodeModel, (int)WorkspaceManagerNodeType.Workspace);
    }
    #endregion Event Handlers

    #endregion // Methods
  }

  #endregion //TooltipsCustomizationTreeEditorModel
}
