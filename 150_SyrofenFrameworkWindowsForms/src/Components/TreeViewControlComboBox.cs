/*
 * Shows a tree in place of the combo box's list. Opening the box starts a posted step that closes
 * the native list and shows a tool-strip drop-down holding a panel with one or two
 * TreeViewControls. LoadTreeEditorModel fills the trees. A user's pick in either tree becomes the
 * box's only item, closes the drop-down and is passed on through TreeNodeSelected.
 */
namespace Syrofen.Framework.Windows.Forms.Components
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Syrofen.Framework.Adapting;

    /// <summary>
    /// A combo box whose drop-down is a tree (a <see cref="TreeViewControl"/> over a tree editor
    /// model, optionally a second tree below the first). Picking a node shows its text in the box,
    /// closes the drop-down and raises <see cref="TreeNodeSelected"/>.
    /// </summary>
    public class TreeViewControlComboBox : ComboBox
    {
        private readonly ToolStripDropDown m_dropDown;
        private readonly Panel m_panel;
        private readonly TreeViewControl m_primaryTree;
        private readonly TreeViewControl m_secondaryTree;

        public event TreeViewEventHandler TreeNodeSelected;

        public TreeViewControlComboBox()
        {
            // DropDownList stops typing, so the box's text comes only from the item a pick adds.
            DropDownStyle = ComboBoxStyle.DropDownList;
            DropDownHeight = 300;
            m_primaryTree = new TreeViewControl { Dock = DockStyle.Fill };
            // Hidden until LoadTreeEditorModel receives a second model.
            m_secondaryTree = new TreeViewControl { Dock = DockStyle.Bottom, Height = 120, Visible = false };
            m_panel = new Panel { Size = new Size(250, 300) };
            m_panel.Controls.Add(m_primaryTree);
            m_panel.Controls.Add(m_secondaryTree);
            m_dropDown = new ToolStripDropDown { Padding = Padding.Empty, AutoSize = false };
            // With AutoSize off on the host and the drop-down, OnDropDown can set their sizes
            // directly.
            ToolStripControlHost host = new ToolStripControlHost(m_panel) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false };
            m_dropDown.Items.Add(host);
            m_primaryTree.TreeView.AfterSelect += HandleAfterSelect;
            m_secondaryTree.TreeView.AfterSelect += HandleAfterSelect;
        }

        /// <summary>Builds the drop-down trees; secondaryTreeModel may be null.</summary>
        public void LoadTreeEditorModel(ITreeEditorModel primaryTreeModel, ITreeEditorModel secondaryTreeModel, ImageList treeViewImageList)
        {
            // A null list keeps the image list the trees already have.
            if (treeViewImageList != null)
            {
                m_primaryTree.TreeViewImageList = treeViewImageList;
                m_secondaryTree.TreeViewImageList = treeViewImageList;
            }
            m_primaryTree.InitializeTree(primaryTreeModel);
            m_secondaryTree.Visible = secondaryTreeModel != null;
            if (secondaryTreeModel != null)
            {
                m_secondaryTree.InitializeTree(secondaryTreeModel);
            }
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            // The list of the box stays empty; the tree is shown instead.
            BeginInvoke(new MethodInvoker(() =>
            {
                // Posted with BeginInvoke so this runs after the box has opened its own list,
                // which it closes here. The tree is at least 250 pixels wide (a 180-pixel box gets
                // 250, a 300-pixel one 300), DropDownHeight tall, and placed below the box.
                DroppedDown = false;
                Size size = new Size(Math.Max(Width, 250), DropDownHeight);
                m_panel.Size = size;
                m_dropDown.Items[0].Size = size;
                m_dropDown.Size = size;
                m_dropDown.Show(this, new Point(0, Height));
            }));
        }

        private void HandleAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Unknown is the action for a selection set by code, so only user picks go on.
            if (e.Action == TreeViewAction.Unknown || e.Node == null)
            {
                return;
            }
            Items.Clear();
            Items.Add(e.Node.Text);
            SelectedIndex = 0;
            m_dropDown.Close();
            if (TreeNodeSelected != null)
            {
                TreeNodeSelected(this, e);
            }
        }
    }
}
