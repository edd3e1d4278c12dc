namespace Syrofen.Drawing.Control.Forms.Support.Tools
{
    partial class MergeNodesInCloseProximityForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MergeNodesInCloseProximityForm));
            this.toolStrip = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHighlight = new System.Windows.Forms.ToolStripButton();
            this.fdcNodeToPreserve = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcTolerance = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelNodesToMerge = new System.Windows.Forms.Label();
            this.listViewNodesToMerge = new System.Windows.Forms.ListView();
            this.contextMenuStripSelect = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemUnselectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonMerge = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.toolStrip.SuspendLayout();
            this.contextMenuStripSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRefresh,
            this.toolStripButtonHighlight});
            this.toolStrip.Name = "toolStrip";
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // toolStripButtonHighlight
            // 
            this.toolStripButtonHighlight.CheckOnClick = true;
            this.toolStripButtonHighlight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHighlight, "toolStripButtonHighlight");
            this.toolStripButtonHighlight.Name = "toolStripButtonHighlight";
            this.toolStripButtonHighlight.CheckedChanged += new System.EventHandler(this.toolStripButtonHighlight_CheckedChanged);
            // 
            // fdcNodeToPreserve
            // 
            resources.ApplyResources(this.fdcNodeToPreserve, "fdcNodeToPreserve");
            this.fdcNodeToPreserve.FieldDefinition = null;
            this.fdcNodeToPreserve.FieldDefinitionName = null;
            this.fdcNodeToPreserve.InputBackColor = System.Drawing.Color.Empty;
            this.fdcNodeToPreserve.Name = "fdcNodeToPreserve";
            this.fdcNodeToPreserve.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcNodeToPreserve, ((bool)(resources.GetObject("fdcNodeToPreserve.ShowHelp"))));
            this.fdcNodeToPreserve.StandardCheckBox = false;
            // 
            // fdcTolerance
            // 
            resources.ApplyResources(this.fdcTolerance, "fdcTolerance");
            this.fdcTolerance.FieldDefinition = null;
            this.fdcTolerance.FieldDefinitionName = null;
            this.fdcTolerance.InputBackColor = System.Drawing.Color.Empty;
            this.fdcTolerance.Name = "fdcTolerance";
            this.fdcTolerance.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcTolerance, ((bool)(resources.GetObject("fdcTolerance.ShowHelp"))));
            this.fdcTolerance.StandardCheckBox = false;
            // 
            // labelNodesToMerge
            // 
            resources.ApplyResources(this.labelNodesToMerge, "labelNodesToMerge");
            this.labelNodesToMerge.Name = "labelNodesToMerge";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelNodesToMerge, ((bool)(resources.GetObject("labelNodesToMerge.ShowHelp"))));
            // 
            // listViewNodesToMerge
            // 
            resources.ApplyResources(this.listViewNodesToMerge, "listViewNodesToMerge");
            this.listViewNodesToMerge.CheckBoxes = true;
            this.listViewNodesToMerge.ContextMenuStrip = this.contextMenuStripSelect;
            this.listViewNodesToMerge.MultiSelect = false;
            this.listViewNodesToMerge.Name = "listViewNodesToMerge";
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewNodesToMerge, ((bool)(resources.GetObject("listViewNodesToMerge.ShowHelp"))));
            this.listViewNodesToMerge.UseCompatibleStateImageBehavior = false;
            this.listViewNodesToMerge.View = System.Windows.Forms.View.Details;
            this.listViewNodesToMerge.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewNodesToMerge_ItemChecked);
            // 
            // contextMenuStripSelect
            // 
            this.contextMenuStripSelect.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSelectAll,
            this.toolStripMenuItemUnselectAll});
            this.contextMenuStripSelect.Name = "contextMenuStripSelect";
            resources.ApplyResources(this.contextMenuStripSelect, "contextMenuStripSelect");
            // 
            // toolStripMenuItemSelectAll
            // 
            this.toolStripMenuItemSelectAll.Name = "toolStripMenuItemSelectAll";
            resources.ApplyResources(this.toolStripMenuItemSelectAll, "toolStripMenuItemSelectAll");
            this.toolStripMenuItemSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // toolStripMenuItemUnselectAll
            // 
            this.toolStripMenuItemUnselectAll.Name = "toolStripMenuItemUnselectAll";
            resources.ApplyResources(this.toolStripMenuItemUnselectAll, "toolStripMenuItemUnselectAll");
            this.toolStripMenuItemUnselectAll.Click += new System.EventHandler(this.buttonUnselectAll_Click);
            // 
            // buttonMerge
            // 
            resources.ApplyResources(this.buttonMerge, "buttonMerge");
            this.buttonMerge.Name = "buttonMerge";
            this.buttonMerge.UseVisualStyleBackColor = true;
            this.buttonMerge.Click += new System.EventHandler(this.toolStripButtonMerge_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // MergeNodesInCloseProximityForm
            // 
            this.AcceptButton = this.buttonMerge;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.fdcNodeToPreserve);
            this.Controls.Add(this.fdcTolerance);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.labelNodesToMerge);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.listViewNodesToMerge);
            this.Controls.Add(this.buttonMerge);
            this.Controls.Add(this.toolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MergeNodesInCloseProximityForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.MergeNodesInCloseProximityForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MergeNodesInCloseProximityForm_FormClosed);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.contextMenuStripSelect.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private Framework.Windows.Forms.Components.ToolStripEx toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private System.Windows.Forms.ToolStripButton toolStripButtonHighlight;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fdcNodeToPreserve;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fdcTolerance;
        private System.Windows.Forms.Label labelNodesToMerge;
        private System.Windows.Forms.ListView listViewNodesToMerge;
        private System.Windows.Forms.Button buttonMerge;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSelect;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAll;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUnselectAll;
    }
}
