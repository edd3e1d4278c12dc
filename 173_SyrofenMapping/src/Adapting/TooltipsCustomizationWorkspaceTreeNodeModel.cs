/*
 * Adapts one tooltips workspace element to a leaf node of a tree. The node has no children and
 * accepts no drops. Its Label and Expanded state are read and written straight through to the
 * element that the workspace manager holds under this node's Identifier. Which tree actions are
 * offered depends on the manager's IsEditable flag and on whether its WorkspaceManagerType is
 * PendingInventory. The node's icon marks the workspace that the manager reports as active for the
 * project.
 */
using System.Collections;
using System.Windows.Forms;

using Syrofen.Support.Support;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

namespace Syrofen.Mapping.Adapting
{
    public class TooltipsCustomizationWorkspaceTreeNodeModel : TooltipsCustomizationTreeNodeModelBase
    {
        #region C'tors

        public TooltipsCustomizationWorkspaceTreeNodeModel(int id, IWorkspaceTooltipsManager workspaceManager, TooltipsCustomizationTreeNodeModelBase parent)
            : base(WorkspaceManagerNodeType.Workspace, id, workspaceManager, parent) { }

        #endregion

        #region Public interface

        /// <summary>
        /// Only the parent link changes, since the element itself is looked up afresh by Identifier
        /// on every access.
        /// </summary>
        public override void UpdateWorkspace(TooltipsCustomizationTreeNodeModelBase parent) { Parent = parent; }

        #endregion

        #region Overridden members

        public override string Label
        {
            get { return TooltipsWorkspace.Label; }
            set { TooltipsWorkspace.Label = value; }
        }

        public override bool Expanded
        {
            get { return TooltipsWorkspace.Expanded; }
            set { TooltipsWorkspace.Expanded = value; }
        }

        public override bool AllowNew()
        {
            // New nodes, label edits and removal all need an editable manager that is not of the
            // PendingInventory type, while AllowEdit below needs only IsEditable and
            // AllowDuplicate needs only the type check.
            if (!TooltipsWorkspaceManager.IsEditable || TooltipsWorkspaceManager.WorkspaceManagerType == WorkspaceManagerType.PendingInventory) { return false; }

            return true;
        }

        public override bool AllowEdit()
        {
            if (!TooltipsWorkspaceManager.IsEditable) { return false; }

            return true;
        }

        public override bool AllowDuplicate()
        {
            if (TooltipsWorkspaceManager.WorkspaceManagerType == WorkspaceManagerType.PendingInventory) { return false; }

            return true;
        }

        public override bool AllowLabelEdit()
        {
            if (!TooltipsWorkspaceManager.IsEditable || TooltipsWorkspaceManager.WorkspaceManagerType == WorkspaceManagerType.PendingInventory) { return false; }

            return true;
        }

        public override bool AllowRemove()
        {
            if (!TooltipsWorkspaceManager.IsEditable || TooltipsWorkspaceManager.WorkspaceManagerType == WorkspaceManagerType.PendingInventory) { return false; }

            return true;
        }

        public override bool AllowDrop(ITreeNodeModel source) { return false; }

        public override bool GetHasChildren() { return false; }

        public override ITreeNodeModel[] GetChildTreeNodeModels() { return null; }

        public override int GetIndexOfImage()
        {
            // Image index 2 marks the active workspace and 0 marks any other.
            if (IsActiveTooltipCustomization()) { return 2; }

            return 0;
        }

        private bool IsActiveTooltipCustomization()
        {
            // Both the manager type and the identifier must match, so a workspace with the active
            // ID under a different manager type is not shown as active.
            return TooltipsWorkspaceManager.WorkspaceManagerType == TooltipsWorkspaceManager.ActiveProjectWorkspaceManagerType && (int)Identifier == TooltipsWorkspaceManager.ActiveProjectWorkspaceID;
        }

        public override ITreeNodeModel[] GetNodeModelPath()
        {
            int tooltipCustomizationCount = TooltipsWorkspaceManager.Count;
            ArrayList path = new ArrayList(tooltipCustomizationCount);

            // Walking up the Parent links and inserting each one at the front puts the root first,
            // so for a root R holding this node W the result is [R, W]. The manager Count only
            // sets the list's starting capacity.
            for (TooltipsCustomizationTreeNodeModelBase model = this; model != null; model = model.Parent)
            {
                path.Insert(0, model);
            }

            return (ITreeNodeModel[])path.ToArray(typeof(ITreeNodeModel));
        }

        /// <summary>
        /// The returned path includes this node itself, not just its ancestors.
        /// </summary>
        public override ITreeNodeModel[] GetParentNodeModelPath() { return GetNodeModelPath(); }

        public override int Copy(int id) { return TooltipsWorkspaceManager.Copy(id); }

        #endregion

        /// <summary>
        /// Fetched anew on each call; if the element is not an IWorkspaceTooltipsElement, the as
        /// cast yields null and the Label and Expanded accessors throw NullReferenceException.
        /// </summary>
        private IWorkspaceTooltipsElement TooltipsWorkspace { get { return TooltipsWorkspaceManager.Element((int)this.Identifier) as IWorkspaceTooltipsElement; } }
    }
}
