/*
 * Hosts a TreeViewControlComboBox inside a tool strip. A static factory builds the control and
 * passes it to the base constructor, and the tree-model loaders and drop-down properties forward
 * to it. Its TreeNodeSelected event is relayed through this host's own event, which is hooked and
 * unhooked as the base class attaches and detaches the control.
 */
using System;
using System.Windows.Forms;
using Syrofen.Support.User;

namespace Syrofen.Framework.Windows.Forms.Components
{
    public class ToolStripTreeViewControlComboBox : ToolStripControlHost
    {
        #region ToolStripTreeViewControlComboBox public members.

        /// <summary>
        /// Raised with the hosted control's sender and arguments, so handlers see the inner control
        /// as sender.
        /// </summary>
        public event TreeViewEventHandler TreeNodeSelected;

        public ToolStripTreeViewControlComboBox()
            : base(CreateControlInstance())
        {
        }

        public void LoadTreeEditorModel(Framework.Adapting.ITreeEditorModel primaryTreeModel, ImageList treeViewImageList)
        {
            this.TreeViewControlComboBox.LoadTreeEditorModel(primaryTreeModel, null, treeViewImageList);
        }

        public void LoadTreeEditorModel(Framework.Adapting.ITreeEditorModel primaryTreeModel, 
                                       Framework.Adapting.ITreeEditorModel secondaryTreeModel,
                                       ImageList treeViewImageList)
        {
            this.TreeViewControlComboBox.LoadTreeEditorModel(primaryTreeModel, secondaryTreeModel, treeViewImageList);
        }

        public TreeViewControlComboBox TreeViewControlComboBox
        {
            // Every forwarding member below reads through this cast without a null check, so
            // hosting another control type would make them throw.
            get { return Control as TreeViewControlComboBox; }
        }

        public ComboBox ComboBox
        {
            // Gives null unless the hosted control derives from ComboBox.
            get { return Control as ComboBox; }
        }

        public int DropDownHeight
        {
            get { return TreeViewControlComboBox.DropDownHeight; }
            set { TreeViewControlComboBox.DropDownHeight = value; }
        }

        public ComboBoxStyle DropDownStyle
        {
            get { return TreeViewControlComboBox.DropDownStyle; }
            set { TreeViewControlComboBox.DropDownStyle = value; }
        }

        public bool DroppedDown
        {
            get { return TreeViewControlComboBox.DroppedDown; }
            set { TreeViewControlComboBox.DroppedDown = value; }
        }

        public FlatStyle FlatStyle
        {
            get { return TreeViewControlComboBox.FlatStyle; }
            set { TreeViewControlComboBox.FlatStyle = value; }
        }

        public int SelectedIndex
        {
            get { return TreeViewControlComboBox.SelectedIndex; }
            set
            {
                TreeViewControlComboBox.SelectedIndex = value;
            }
        }

        #endregion

        #region ToolStripTreeViewControlComboBox overrides.

        protected override void OnSubscribeControlEvents(Control control)
        {
            base.OnSubscribeControlEvents(control);
            // Hooks the inner event so each selection reaches TreeNodeSelected, and the matching
            // removal below keeps a re-attached control from relaying twice.
            TreeViewControlComboBox.TreeNodeSelected += TreeViewControlComboBox_TreeNodeSelected;
        }

        protected override void OnUnsubscribeControlEvents(Control control)
        {
            base.OnUnsubscribeControlEvents(control);
            TreeViewControlComboBox.TreeNodeSelected -= TreeViewControlComboBox_TreeNodeSelected;
        }

        #endregion

        #region ToolStripTreeViewControlComboBox private members.

        /// <summary>
        /// This is static because it runs in the base constructor call, before this instance
        /// exists.
        /// </summary>
        private static Control CreateControlInstance()
        {
            return new TreeViewControlComboBox { FlatStyle = FlatStyle.Popup };
        }

        void TreeViewControlComboBox_TreeNodeSelected(Object sender, TreeViewEventArgs e)
        {
            // The event is null when nothing has subscribed, and this check skips the call in that
            // case.
            if (TreeNodeSelected != null)
            {
                TreeNodeSelected(sender, e);
            }
        }

        #endregion
    }
}
