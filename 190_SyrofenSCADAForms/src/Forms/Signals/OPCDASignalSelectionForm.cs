/*
 * Shows a dialog in which OPC DA items browsed from the server are chosen by checking them in a
 * tree. InitializeBindings builds the browse tree, checks the items the form model already reports
 * as selected together with their ancestors, and only then subscribes to AfterCheck. From then on,
 * checking an item calls the model's AddToDestination and unchecking it calls AddToSource, while
 * checking a branch sets the same state on its children. OK and Cancel hand the outcome to the
 * model's Ok or Cancel and close the dialog.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Forms.Application.Signals;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using OPCDA.NET;

namespace Syrofen.SCADA.Forms.Forms.Signals
{
    public partial class OPCDASignalSelectionForm : SyrofenForm
    {
        public OPCDASignalSelectionForm(SyrofenFormModel formModel)
            : base (formModel)
        {
            InitializeComponent();

            InitializeHelpEx(buttonHelp, FormModel.HelpId);

            FormModel.Begin();
        }

        protected override void InitializeBindings()
        {
            try
            {
                var signalList = new System.Collections.Generic.List<Syrofen.SCADA.Domain.ScadaSignal>(OpcDAFormModel.ScadaSource.ReadSignalsPresentInSource());

                // An empty signal list from the source shows a warning and closes the dialog as
                // cancelled.
                if (signalList.Count == 0)
                {
                    ShowWarning(TextManager.Current["ErrorOnRequestingSignalList"]);
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    Close();
                }
                
                BrowseTree daTree;

                // The tree is created through AddBrowseTree; then a ShowBrowseTree is bound to the
                // same TreeView and kept in DATree for the check handler.
                daTree = OpcDAFormModel.OpcServer.AddBrowseTree(treeViewDASignals);
                daTree.CreateTree();

                DATree = OpcDAFormModel.OpcServer.ShowBrowseTree(treeViewDASignals);

                DATree.BrowseModeOneLevel = false;

                DATree.Show();

                // Checkboxes are turned on after the tree is shown and before the stored selection
                // is applied.
                treeViewDASignals.CheckBoxes = true;

                LoadSelectedSignals(DATree);

                // Attached only after the tree is pre-checked, so marking already-selected items
                // and their ancestors neither calls AddToDestination nor spreads each ancestor's
                // check down to all of its children.
                treeViewDASignals.AfterCheck += Node_AfterCheck;
            }
            catch
            {
                // Any failure while reading or browsing closes the dialog as cancelled.
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }
        }

        protected override void InitializeText()
        {
            Text = FormModel.Label;

            buttonOK.Text = TextManager.Current[buttonOK.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];

            labelSelectionMessage.Text = TextManager.Current[labelSelectionMessage.Name];
        }

        private void LoadSelectedSignals(ShowBrowseTree showDATree)
        {
            LoadSignalNodes(showDATree, treeViewDASignals.Nodes);
        }

        /// <summary>
        /// Walks the tree depth first. Items the model reports as selected are checked along with
        /// all their ancestors, branches are descended into, and nodes that are neither are
        /// skipped.
        /// </summary>
        private void LoadSignalNodes(ShowBrowseTree showDATree, System.Windows.Forms.TreeNodeCollection nodes)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                System.Windows.Forms.TreeNode node = nodes[i];

                if (showDATree.isItem(node))
                {
                    string itemName = showDATree.ItemName(node);

                    if (OpcDAFormModel.IsSelected(itemName))
                    {
                        node.Checked = true;
                        CheckParents(node);
                    }
                }
                else if (showDATree.isBranch(node))
                {
                    LoadSignalNodes(showDATree, node.Nodes);
                }
            }
        }

        /// <summary>
        /// Checks every ancestor up to the root. For item C under B under A, B and then A are
        /// checked; the call on A finds no parent, and the call on null ends the recursion.
        /// </summary>
        private void CheckParents(System.Windows.Forms.TreeNode node)
        {
            if(node != null && node.Parent != null)
            {
                node.Parent.Checked = true;
            }

            if(node != null)
            {
                CheckParents(node.Parent);
            }
        }

        private OpcDASignalSelectionFormModel OpcDAFormModel
        {
            get
            {
                // Null when the form model is of another type.
                return (FormModel as OpcDASignalSelectionFormModel);
            }
        }

        /// <summary>
        /// Set in InitializeBindings and used by Node_AfterCheck to tell items from branches.
        /// </summary>
        private ShowBrowseTree DATree
        {
            get;
            set;
        }

        private void Node_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if (DATree.isItem(e.Node))
            {
                string itemName = DATree.ItemName(e.Node);

                if(e.Node.Checked)
                {
                    // A checked item is added to the destination; an unchecked one goes back to
                    // the source.
                    OpcDAFormModel.AddToDestination(itemName);
                }
                else
                {
                    OpcDAFormModel.AddToSource(itemName);
                }
            }
            else
            {
                // Setting a child's Checked raises AfterCheck for that child, so a change on a
                // branch carries down to the items below it.
                for (int i = 0; i < e.Node.Nodes.Count; i++)
                {
                    e.Node.Nodes[i].Checked = e.Node.Checked;
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;

            // DialogResult OK is set before the model commits and the form closes.
            FormModel.Ok();

            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;

            // DialogResult Cancel is set before the model cancels and the form closes.
            FormModel.Cancel();

            Close();
        }
    }
}
