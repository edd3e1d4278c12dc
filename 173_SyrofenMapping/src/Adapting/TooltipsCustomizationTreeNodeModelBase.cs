/*
 * Common base for the tooltips customization tree nodes. Each node keeps the manager it belongs to
 * and its parent node, and its Identifier is the element id in that manager. Drag and drop,
 * removal and adding of children run here against the manager, while subclasses answer
 * permissions, labels, paths and child lists. Add and Drop create or update subclass nodes so that
 * their parent links match the manager's ParentID values.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Adapting
{
  public abstract class TooltipsCustomizationTreeNodeModelBase : TreeNodeModelBase
  {
    #region Fields
    private TooltipsCustomizationTreeNodeModelBase m_parent;
    private IWorkspaceTooltipsManager m_tooltipsWorkspaceManager;
    #endregion //Fields

    #region Constructors

    /// <summary>
    /// The node type is passed on as an int and the parent may be null, as it is for roots.
    /// </summary>
    public TooltipsCustomizationTreeNodeModelBase(WorkspaceManagerNodeType atype, int id, IWorkspaceTooltipsManager workspaceManager, TooltipsCustomizationTreeNodeModelBase parent)
      : base((int)atype, id)
    {
      m_tooltipsWorkspaceManager = workspaceManager;
      Parent = parent;
    }

    #endregion //Constructors

    #region Methods
    
    public virtual bool AllowDrop(ITreeNodeModel sourceNode)
    {
      TooltipsCustomizationTreeNodeModelBase source = (TooltipsCustomizationTreeNodeModelBase)sourceNode;
      // A drop is allowed only when this node's manager is editable, both managers have the same
      // WorkspaceManagerType and the source is not a root.
      return (TooltipsWorkspaceManager.IsEditable &&
        TooltipsWorkspaceManager.WorkspaceManagerType == source.TooltipsWorkspaceManager.WorkspaceManagerType &&
        source.Type != (int)WorkspaceManagerNodeType.Root);
    }

    public virtual void Drop(ITreeNodeModel source)
    {
      TooltipsCustomizationTreeNodeModelBase sourceModel = (TooltipsCustomizationTreeNodeModelBase)source;
      // The source's id is looked up in this node's manager, which AllowDrop has checked to be of
      // the same manager type.
      IWorkspaceTooltipsElement element = (IWorkspaceTooltipsElement)(TooltipsWorkspaceManager.Element((int)(sourceModel.Identifier)));
      element.ParentID = (int)Identifier;

      // The source node then refreshes its cached element and takes this node as parent.
      sourceModel.UpdateWorkspace(this);
    }

    public virtual bool Remove()
    {
      // The result is true whenever Delete returns without throwing.
      TooltipsWorkspaceManager.Delete((int)Identifier);
      return true;
    }

    public virtual ITreeNodeModel Add(WorkspaceManagerNodeType type)
    {
      if (!AllowNew())
      {
        return null;
      }

      ITreeNodeModel newNode = null;
      int newParentId = (int)Identifier;
      // Any node type other than Workspace becomes a Folder element.
      WorkspaceType workspaceType = (type == WorkspaceManagerNodeType.Workspace) ? WorkspaceType.Workspace : WorkspaceType.Folder;

      string newLabel =  (workspaceType == WorkspaceType.Folder) ?
        TextManager.Current["workspacefolder"] : TextManager.Current["Workspace"];

      // The default text is run through UntitledNameLibrary.NewElementLabel with this manager, and
      // the element is created under this node's id.
      int newWorkspaceId = TooltipsWorkspaceManager.Add(newParentId, workspaceType,
        UntitledNameLibrary.NewElementLabel(newLabel, TooltipsWorkspaceManager));

      // For a type other than Folder or Workspace, the element is still added as a folder but null
      // is returned.
      switch (type)
      {
        case WorkspaceManagerNodeType.Folder:
          newNode = new TooltipsCustomizationFolderTreeNodeModel(newWorkspaceId, TooltipsWorkspaceManager, this);
          break;

        case WorkspaceManagerNodeType.Workspace:
          newNode = new TooltipsCustomizationWorkspaceTreeNodeModel(newWorkspaceId, TooltipsWorkspaceManager, this);
          break;
      }
      
      return newNode;
    }

    #region Abstract Methods

    public abstract bool AllowEdit();

    public abstract bool AllowLabelEdit();

    public abstract bool AllowNew();

    public abstract bool AllowRemove();

    public abstract bool AllowDuplicate();

    public abstract ITreeNodeModel[] GetChildTreeNodeModels();

    public abstract string Label { get; set; }

    public abstract bool Expanded { get; set; }

    public abstract bool GetHasChildren();
 
    public abstract int GetIndexOfImage();

    public abstract ITreeNodeModel[] GetNodeModelPath();

    public abstract ITreeNodeModel[] GetParentNodeModelPath();

    public abstract void UpdateWorkspace(TooltipsCustomizationTreeNodeModelBase parent);

    public abstract int Copy(int id);
    
    #endregion //Abstract Methods

    #endregion //Methods

    #region Properties

    /// <summary>
    /// Settable so that UpdateWorkspace can move a node after a drop.
    /// </summary>
    public TooltipsCustomizationTreeNodeModelBase Parent
    {
      get { return m_parent; }
      set { m_parent = value; }
    }

    public IWorkspaceTooltipsManager TooltipsWorkspaceManager
    {
      get { return m_tooltipsWorkspaceManager; }
    }

    #endregion // Properties
  }
}
