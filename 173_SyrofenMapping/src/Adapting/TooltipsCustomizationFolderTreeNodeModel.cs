/*
 * Shows one folder element of a tooltips workspace manager as a node in the customization tree.
 * The node finds its element by Identifier when it is built and again in UpdateWorkspace, and
 * reads Label and Expanded straight from that element. To list its children it asks the manager
 * for the element's children and wraps each one as a workspace or folder node, with this node as
 * parent. Adding, renaming and removing depend on the manager's IsEditable flag, while editing,
 * duplicating and copying are turned off.
 */
using System;
using System.Collections;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Adapting
{
  #region TooltipsCustomizationFolderTreeNodeModel

  public class TooltipsCustomizationFolderTreeNodeModel : TooltipsCustomizationTreeNodeModelBase
  {
    #region Fields

    /// <summary>
    /// Element found by Identifier, which Label and Expanded read and write; it is fetched only in
    /// the constructor and in UpdateWorkspace.
    /// </summary>
    private IWorkspaceTooltipsElement m_workspace;

    #endregion //Fields

    #region Constructors

    public TooltipsCustomizationFolderTreeNodeModel(
      int id, IWorkspaceTooltipsManager workspaceManager, TooltipsCustomizationTreeNodeModelBase parent)
      : base(WorkspaceManagerNodeType.Folder, id, workspaceManager, parent)
    {
      m_workspace = (IWorkspaceTooltipsElement)(TooltipsWorkspaceManager.Element((int)Identifier));
    }

    #endregion //Constructors

    #region Methods

    #region Overrides

    /// <summary>
    /// The base Drop calls this after the element's ParentID has moved, so the cached element and
    /// Parent follow the new position.
    /// </summary>
    public override void UpdateWorkspace(TooltipsCustomizationTreeNodeModelBase parent)
    {
      m_workspace = (IWorkspaceTooltipsElement)(TooltipsWorkspaceManager.Element((int)Identifier));
      Parent = parent;
    }

    /// <summary>
    /// Only IsEditable is checked here; unlike the root, a factory-defined manager does not stop
    /// new children under a folder.
    /// </summary>
    public override bool AllowNew()
    {
      if (!TooltipsWorkspaceManager.IsEditable)
      {
        return false;
      }

      return true;
    }

    public override bool AllowEdit()
    {
      return false;
    }

    public override bool AllowDuplicate()
    {
      return false;
    }

    public override bool AllowLabelEdit()
    {
      if (!TooltipsWorkspaceManager.IsEditable)
      {
        return false;
      }

      return true;
    }

    public override bool AllowRemove()
    {
      if (!TooltipsWorkspaceManager.IsEditable)
      {
        return false;
      }

      return true;
    }

    public override bool GetHasChildren()
    {
      // The manager is asked again on every call, so adds and removes made after the node was
      // built show up.
      ModelingElementCollection children = TooltipsWorkspaceManager.ChildrenOfElement((int)Identifier);
      return (children.Count > 0);
    }

    public override ITreeNodeModel[] GetChildTreeNodeModels()
    {
      ModelingElementCollection children = TooltipsWorkspaceManager.ChildrenOfElement((int)Identifier);
      ArrayList nodeModelsFolder = new ArrayList(children.Count);
      ArrayList nodeModelsWorkspace = new ArrayList(children.Count);
      for (int i = 0; i < children.Count; i++)
      {
        IWorkspaceTooltipsElement child = (IWorkspaceTooltipsElement)(children[i]);
        // Any child whose WorkspaceType is not Workspace is treated as a folder.
        if (child.WorkspaceType == WorkspaceType.Workspace)
        {
          nodeModelsWorkspace.Add(new TooltipsCustomizationWorkspaceTreeNodeModel(child.Id, TooltipsWorkspaceManager, this));
        }
        else
        {
          nodeModelsFolder.Add(new TooltipsCustomizationFolderTreeNodeModel(child.Id, TooltipsWorkspaceManager, this));
        }
      }
      // Folders come first and workspaces after, each group in the manager's order; children W1,
      // F1, W2, F2 come out as F1, F2, W1, W2.
      ArrayList nodeModels = new ArrayList(nodeModelsFolder.Count + nodeModelsWorkspace.Count);
      nodeModels.AddRange(nodeModelsFolder);
      nodeModels.AddRange(nodeModelsWorkspace);
      return (ITreeNodeModel[])(nodeModels.ToArray(typeof(ITreeNodeModel)));
    }

    public override int Copy(int id)
    {
      // Allow copy is false
      return 0;
    }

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

    public override int GetIndexOfImage()
    {
      return 1;
    }

    public override ITreeNodeModel[] GetNodeModelPath()
    {
      ArrayList nodeModelPath = new ArrayList(TooltipsWorkspaceManager.Count);
      TooltipsCustomizationTreeNodeModelBase nodeModel = this;
      while (nodeModel != null)
      {
        // Inserting at index 0 while climbing Parent links gives a path that starts at the root:
        // for folder G inside folder F under root R, the result is R, F, G.
        nodeModelPath.Insert(0, nodeModel);
        nodeModel = nodeModel.Parent;
      }
            
      return (ITreeNodeModel[])(nodeModelPath.ToArray(typeof(ITreeNodeModel)));
    }

    public override ITreeNodeModel[] GetParentNodeModelPath()
    {
      // A folder's parent path includes the folder itself.
      return GetNodeModelPath();
    }

    #endregion //Overrides

    #endregion //Methods

    #region Properties

    private IWorkspaceTooltipsElement Workspace
    {
      get { return m_workspace; }
    }

    #endregion // Properties
  }

  #endregion //TooltipsCustomizationFolderTreeNodeModel
}
