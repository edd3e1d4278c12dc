namespace Syrofen.SCADA.Forms.UserControls
{
    partial class ScadaTreeViewControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScadaTreeViewControl));
            this.toolStripSignals = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButtonNewDatasource = new System.Windows.Forms.ToolStripDropDownButton();
            this.databaseSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oPCHistoricalSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oPCRealtimeSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.citectSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEditDatasource = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.treeViewControlSignals = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSCADALog = new System.Windows.Forms.ToolStripButton();
            this.toolStripSignals.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripSignals
            // 
            this.toolStripSignals.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSignals.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonNewDatasource,
            this.toolStripSeparator1,
            this.toolStripButtonEditDatasource,
            this.toolStripSeparator2,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripButtonDuplicate,
            this.toolStripSeparator3,
            this.toolStripButtonSCADALog});
            resources.ApplyResources(this.toolStripSignals, "toolStripSignals");
            this.toolStripSignals.Name = "toolStripSignals";
            // 
            // toolStripDropDownButtonNewDatasource
            // 
            this.toolStripDropDownButtonNewDatasource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonNewDatasource.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.databaseSourceToolStripMenuItem,
            this.oPCHistoricalSourceToolStripMenuItem,
            this.oPCRealtimeSourceToolStripMenuItem,
            this.citectSourceToolStripMenuItem});
            resources.ApplyResources(this.toolStripDropDownButtonNewDatasource, "toolStripDropDownButtonNewDatasource");
            this.toolStripDropDownButtonNewDatasource.Name = "toolStripDropDownButtonNewDatasource";
            // 
            // databaseSourceToolStripMenuItem
            // 
            this.databaseSourceToolStripMenuItem.Name = "databaseSourceToolStripMenuItem";
            resources.ApplyResources(this.databaseSourceToolStripMenuItem, "databaseSourceToolStripMenuItem");
            this.databaseSourceToolStripMenuItem.Click += new System.EventHandler(this.databaseSourceToolStripMenuItem_Click);
            // 
            // oPCHistoricalSourceToolStripMenuItem
            // 
            this.oPCHistoricalSourceToolStripMenuItem.Name = "oPCHistoricalSourceToolStripMenuItem";
            resources.ApplyResources(this.oPCHistoricalSourceToolStripMenuItem, "oPCHistoricalSourceToolStripMenuItem");
            this.oPCHistoricalSourceToolStripMenuItem.Click += new System.EventHandler(this.oPCHistoricalSourceToolStripMenuItem_Click);
            // 
            // oPCRealtimeSourceToolStripMenuItem
            // 
            this.oPCRealtimeSourceToolStripMenuItem.Name = "oPCRealtimeSourceToolStripMenuItem";
            resources.ApplyResources(this.oPCRealtimeSourceToolStripMenuItem, "oPCRealtimeSourceToolStripMenuItem");
            this.oPCRealtimeSourceToolStripMenuItem.Click += new System.EventHandler(this.oPCRealtimeSourceToolStripMenuItem_Click);
            // 
            // citectSourceToolStripMenuItem
            // 
            this.citectSourceToolStripMenuItem.Name = "citectSourceToolStripMenuItem";
            resources.ApplyResources(this.citectSourceToolStripMenuItem, "citectSourceToolStripMenuItem");
            this.citectSourceToolStripMenuItem.Click += new System.EventHandler(this.citectSourceToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonEditDatasource
            // 
            this.toolStripButtonEditDatasource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonEditDatasource, "toolStripButtonEditDatasource");
            this.toolStripButtonEditDatasource.Name = "toolStripButtonEditDatasource";
            this.toolStripButtonEditDatasource.Click += new System.EventHandler(this.toolStripButtonEditDatasource_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Click += new System.EventHandler(this.toolStripButtonRename_Click);
            // 
            // toolStripButtonDuplicate
            // 
            this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Click += new System.EventHandler(this.toolStripButtonDuplicate_Click);
            // 
            // treeViewControlSignals
            // 
            this.treeViewControlSignals.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControlSignals.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            resources.ApplyResources(this.treeViewControlSignals, "treeViewControlSignals");
            this.treeViewControlSignals.EditAfterAdd = true;
            this.treeViewControlSignals.Name = "treeViewControlSignals";
            this.treeViewControlSignals.ReflectChildOrder = false;
            this.treeViewControlSignals.TreeModel = null;
            this.treeViewControlSignals.TreeViewImageList = null;
            this.treeViewControlSignals.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.treeViewControlSignals_TreeNodeSelectionChanged);
            this.treeViewControlSignals.TreeNodeSelectionEdited += new Syrofen.Framework.Adapting.TreeNodeSelectionEditedEventHandler(this.treeViewControlSignals_TreeNodeSelectionEdited);
            this.treeViewControlSignals.TreeNodeAdded += new Syrofen.Framework.Adapting.TreeNodeAddedEventHandler(this.treeViewControlSignals_TreeNodeAdded);
            this.treeViewControlSignals.TreeNodeRemoved += new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(this.treeViewControlSignals_TreeNodeRemoved);
            this.treeViewControlSignals.TreeNodeChanged += new Syrofen.Framework.Adapting.TreeNodeChangedEventHandler(this.treeViewControlSignals_TreeNodeChanged);
            this.treeViewControlSignals.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.treeViewControlSignals_TreeNodeMenuRequested);
            this.treeViewControlSignals.BeforeTreeNodeRemoved += new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(this.treeViewControlSignals_BeforeTreeNodeRemoved);
            this.treeViewControlSignals.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.treeViewControlSignals_ConfirmDeleteRequested);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonSCADALog
            // 
            this.toolStripButtonSCADALog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSCADALog, "toolStripButtonSCADALog");
            this.toolStripButtonSCADALog.Name = "toolStripButtonSCADALog";
            this.toolStripButtonSCADALog.Click += new System.EventHandler(this.toolStripButtonSCADALog_Click);
            // 
            // ScadaTreeViewControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeViewControlSignals);
            this.Controls.Add(this.toolStripSignals);
            this.Name = "ScadaTreeViewControl";
            this.toolStripSignals.ResumeLayout(false);
            this.toolStripSignals.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStripSignals;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonNewDatasource;
        private System.Windows.Forms.ToolStripMenuItem databaseSourceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem oPCHistoricalSourceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem oPCRealtimeSourceToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditDatasource;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonRename;
        private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
        private Framework.Windows.Forms.Components.TreeViewControlEx treeViewControlSignals;
        private System.Windows.Forms.ToolStripMenuItem citectSourceToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonSCADALog;
    }
}
