/*
 * Lets the user pick OPC DA tags from a browse tree of the model's OPC server, shown in a
 * TreeView, inside a Begin/End bracket on an OPCPublishingTagFormModel. In batch mode, check boxes
 * let the user tick many items: checking an item adds its tag to the model, unchecking removes it,
 * and checking a group cascades to its children. In single mode, the selected item node is added
 * when OK is pressed, either directly or by double-clicking an item. If the tree cannot be built,
 * the form closes with Cancel. An invalid single selection sets Abort, and the Closing override
 * then keeps the form open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Calculations.Scada.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Forms.Application.OPCPublishing;
using Syrofen.Support.Support;
using OPCDA.NET;
using Syrofen.Domain;

namespace Syrofen.SCADA.Forms.Forms.OPCPublishing
{
    public class OPCPublishingTagForm : SyrofenForm
    {
        #region Fields

        /// <summary>
        /// Browse tree wrapper set in InitializeBindings; the handlers use it to tell item nodes
        /// from group nodes and to read item names.
        /// </summary>
        private OPCDA.NET.ShowBrowseTree DATree { get; set; }


        #endregion


        #region Class constructors

        public OPCPublishingTagForm(SyrofenFormModel formModel)
            :base(formModel)
        {
            InitializeComponent();

            InitializeHelpEx(buttonHelp, FormModel.HelpId);
            // Begin is paired with End in SyrofenForm_Closed.
            FormModel.Begin();

            // Unlike OPCPublishingResultForm, this form's Closed handler does not test for Ignore;
            // it only calls End.
            DialogResult = DialogResult.Ignore;
        }


        #endregion


        #region Overrides of SyrofenForm

        protected override void InitializeBindings()
        {
            try
            {
                // Builds the server's browse tree into treeViewDASignals before DATree is created
                // from the same control.
                var shellTreeView = OPCPublishingTagFormModel.OpcServer.AddBrowseTree(treeViewDASignals);
                shellTreeView.CreateTree();
                DATree = OPCPublishingTagFormModel.OpcServer.ShowBrowseTree(treeViewDASignals);
                DATree.BrowseModeOneLevel = false;
                DATree.Show();

                // Check boxes appear only in batch mode; AfterCheck is attached in both modes but
                // only fires when a node's check state changes.
                treeViewDASignals.CheckBoxes = OPCPublishingTagFormModel.IsBatchAdd;
                treeViewDASignals.AfterCheck += new TreeViewEventHandler(Node_AfterCheck);

                if (!OPCPublishingTagFormModel.IsBatchAdd)
                {
                    treeViewDASignals.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeViewDASignals_NodeMouseDoubleClick);
                }
            }
            catch
            {
                // Any exception while building the tree closes the form with Cancel, without
                // calling the model's Cancel.
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }


        protected override void InitializeText()
        {
            Text = FormModel.Label;

            buttonOK.Text = TextManager.Current[buttonOK.Name, new string[0]];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name, new string[0]];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name, new string[0]];

            labelSelectionMessage.Text = OPCPublishingTagFormModel.GetSelectionMessage();
        }


        #endregion


        #region Properties

        OPCPublishingTagFormModel OPCPublishingTagFormModel
        {
            get
            {
                return FormModel as OPCPublishingTagFormModel;
            }
        }


        #endregion


        #region TreeView Event Handlers

        /// <summary>
        /// Setting a child's Checked raises AfterCheck again for that child, so a group check
        /// cascades through the whole subtree. For example, a group holding 2 items and a subgroup
        /// with 1 item gives 3 AddTag calls.
        /// </summary>
        void Node_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Item has been checked/unchecked

            if (DATree.isItem(e.Node))
            {
                string itemId = DATree.ItemName(e.Node);

                if (e.Node.Checked)
                {
                    OPCPublishingTagFormModel.AddTag(itemId);
                }
                else
                {
                    OPCPublishingTagFormModel.RemoveTag(itemId);
                }
            }
            else
            {
                // Group

                for (Int32 i = 0; i < e.Node.Nodes.Count; i++)
                {
                    e.Node.Nodes[i].Checked = e.Node.Checked;
                }
            }
        }


        #endregion


        #region WinForm Event Handlers

        void buttonOK_Click(object sender, EventArgs e)
        {
            if (!OPCPublishingTagFormModel.IsBatchAdd)
            {
                bool validSelection = true;

                // Only an item node is accepted in single mode; no selection or a selected group
                // leads to the warning.
                if (treeViewDASignals.SelectedNode != null && DATree.isItem(treeViewDASignals.SelectedNode))
                {
                    OPCPublishingTagFormModel.AddTag(DATree.ItemName(treeViewDASignals.SelectedNode));
                }
                else
                {
                    validSelection = false;
                }

                if (!validSelection)
                {
                    ShowWarning(TextManager.Current["OPCPublishingInvalidTagSelected", new string[0]]);

                    // Abort makes SyrofenForm_Closing cancel any close, so the user can pick again
                    // after the warning.
                    DialogResult = DialogResult.Abort;
                    
                    return;
                }
            }

            DialogResult = DialogResult.OK;
            FormModel.Ok();

            Close();
        }


        void buttonCancel_Click(object sender, EventArgs e)
        {
            // The designer also gives buttonCancel a DialogResult of Cancel; the handler sets it
            // explicitly as well and rolls the model back.
            DialogResult = DialogResult.Cancel;
            FormModel.Cancel();
            Close();
        }


        void treeViewDASignals_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Goes through the OK handler, so a double-click is checked the same way as pressing
            // OK.
            if (DATree.isItem(treeViewDASignals.SelectedNode))
            {
                buttonOK.PerformClick();
            }
        }


        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            if (DialogResult == DialogResult.Abort)
            {
                // Cancelling here keeps the form open; the base handler still runs with the
                // cancelled event.
                e.Cancel = true;
            }

            base.SyrofenForm_Closing(sender, e);
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            // End runs for every completed close, including the Cancel close after a failed tree
            // build.
            FormModel.End();
            base.SyrofenForm_Closed(sender, e);
        }


        #endregion


        #region boilerplate stuff

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.treeViewDASignals = new System.Windows.Forms.TreeView();
            this.labelSelectionMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHelp.Location = new System.Drawing.Point(200, 310);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(67, 25);
            this.buttonHelp.TabIndex = 10;
            this.buttonHelp.Text = "&Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(127, 310);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(67, 25);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(54, 310);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(67, 25);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // treeViewDASignals
            // 
            this.treeViewDASignals.Location = new System.Drawing.Point(12, 30);
            this.treeViewDASignals.Name = "treeViewDASignals";
            this.treeViewDASignals.Size = new System.Drawing.Size(255, 274);
            this.treeViewDASignals.TabIndex = 12;
            // 
            // labelSelectionMessage
            // 
            this.labelSelectionMessage.AutoSize = true;
            this.labelSelectionMessage.Location = new System.Drawing.Point(12, 9);
            this.labelSelectionMessage.Name = "labelSelectionMessage";
            this.labelSelectionMessage.Size = new System.Drawing.Size(190, 13);
            this.labelSelectionMessage.TabIndex = 11;
            this.labelSelectionMessage.Text = "Check Signals you would like to Select";
            // 
            // OPCPublishingTagForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(279, 347);
            this.Controls.Add(this.treeViewDASignals);
            this.Controls.Add(this.labelSelectionMessage);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OPCPublishingTagForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.ShowInTaskbar = false;
            this.Text = "OPCPublishingTagForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TreeView treeViewDASignals;
        private System.Windows.Forms.Label labelSelectionMessage;

        #endregion
    }
}
