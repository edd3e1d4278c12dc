/*
 * Shows a whole tooltips workspace manager as a top node of the customization tree, with no
 * parent. Its children are the manager's base elements, each wrapped as a workspace or folder node
 * with this root as parent. Its Label and Expanded come from the manager itself. The root cannot
 * be renamed, removed, edited or duplicated, and new children need a manager that is editable and
 * not factory-defined.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Adapting
{
  #region TooltipsCustomizationRootTreeNodeModel

  public class TooltipsCustomizationRootTreeNodeModel : TooltipsCustomizationTreeNodeModelBase
  {
    #region Constructors

    public TooltipsCustomizationRootTreeNodeModel(int id, IWorkspaceTooltipsManager workspaceManager)
      : base(WorkspaceManagerNodeType.Root, id, workspaceManager, null)
    {
    }

    #endregion //Constructors

    #region Methods

    #region Overrides

    /// <summary>
    /// There is nothing to refresh, since the root holds no element, and the base AllowDrop refuses
    /// a Root node as a drop source.
    /// </summary>
    public override void UpdateWorkspace(TooltipsCustomizationTreeNodeModelBase parent)
    {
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
      return false;
    }

    public override bool AllowNew()
    {
      if (!TooltipsWorkspaceManager.IsEditable)
      {
        return false;
      }

      // Both checks must pass, so a factory-defined manager gets no new top-level entries even
      // while it is editable.
      if (TooltipsWorkspaceManager.WorkspaceManagerType == WorkspaceManagerType.FactoryDefined)
      {
        return false;
      }
      
      return true;
    }
 
    public override bool AllowRemove()
    {
      return false;
    }

    public override bool GetHasChildren()
    {
      // BaseElements gives the top-level entries; folder nodes list the deeper levels through
      // ChildrenOfElement.
      ModelingElementCollection baseElements = TooltipsWorkspaceManager.BaseElements();
      return (baseElements.Count > 0);
    }

    public override ITreeNodeModel[] GetChildTreeNodeModels()
    {
      ModelingElementCollection children = TooltipsWorkspaceManager.BaseElements();
      // The array keeps the manager's order, and a child whose WorkspaceType is neither Workspace
      // nor Folder leaves its slot null.
      ITreeNodeModel[] childTreeNodeModels = new ITreeNodeModel[children.Count];
      for (int i = 0; i < children.Count; i++)
      {
        IWorkspaceTooltipsElement child = (IWorkspaceTooltipsElement)(children[i]);
        if (child.WorkspaceType == WorkspaceType.Workspace)
        {
          childTreeNodeModels[i] =
            new TooltipsCustomizationWorkspaceTreeNodeModel(child.Id, TooltipsWorkspaceManager, this);
        }
        else if (child.WorkspaceType == WorkspaceType.Folder)
        {
          childTreeNodeModels[i] =
            new TooltipsCustomizationFolderTreeNodeModel(child.Id, TooltipsWorkspaceManager, this);
        }
      }
      return childTreeNodeModels;
    }

    public override ITreeNodeModel[] GetNodeModelPath()
    {
      // The root alone is the whole path, so both path methods return a one-element array.
      return new ITreeNodeModel[] { this };
    }

    public override ITreeNodeModel[] GetParentNodeModelPath()
    {
      return new ITreeNodeModel[] { this };
    }

    public override int GetIndexOfImage()
    {
      return 0;
    }

    public override int Copy(int id)
    {
      // Allow copy is false
      throw new ApplicationException();
    }

    public override bool Expanded
    {
      get { return TooltipsWorkspaceManager.Expanded; }
      set { TooltipsWorkspaceManager.Expanded = value; }
    }

    public override string Label
    {
      get { return TooltipsWorkspaceManager.Label; }
      // The setter ignores the value, in line with AllowLabelEdit returning false.
      set { }
    }

    #endregion //Overrides

    #endregion //Methods
  }

  #endregion //TooltipsCustomizationRootTreeNodeModel
}
