namespace Syrofen.StormSewer.Components.CatalogConduitClasses
{
    partial class CatalogConduitClassTreeControl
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogConduitClassTreeControl));
            this.toolStripCatalogConduitClass = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripSplitButtonNew = new System.Windows.Forms.ToolStripSplitButton();
            this.classToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.classSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButtonSynchronize = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.treeViewControlCatalogConduitClass = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
            this.toolStripCatalogConduitClass.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripCatalogConduitClass
            // 
            this.toolStripCatalogConduitClass.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripCatalogConduitClass.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonCopy,
            this.toolStripButtonRename,
            this.toolStripButtonReport,
            this.toolStripSeparator1,
            this.toolStripDropDownButtonSynchronize,
            this.toolStripSeparator2,
            this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStripCatalogConduitClass, "toolStripCatalogConduitClass");
            this.toolStripCatalogConduitClass.Name = "toolStripCatalogConduitClass";
            // 
            // toolStripSplitButtonNew
            // 
            this.toolStripSplitButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.classToolStripMenuItem,
            this.classSizeToolStripMenuItem});
            resources.ApplyResources(this.toolStripSplitButtonNew, "toolStripSplitButtonNew");
            this.toolStripSplitButtonNew.Name = "toolStripSplitButtonNew";
            this.toolStripSplitButtonNew.Tag = "New";
            this.toolStripSplitButtonNew.ButtonClick += new System.EventHandler(this.toolStripSplitButtonNew_ButtonClick);
            // 
            // classToolStripMenuItem
            // 
            this.classToolStripMenuItem.Name = "classToolStripMenuItem";
            resources.ApplyResources(this.classToolStripMenuItem, "classToolStripMenuItem");
            this.classToolStripMenuItem.Click += new System.EventHandler(this.classToolStripMenuItem_Click);
            // 
            // classSizeToolStripMenuItem
            // 
            this.classSizeToolStripMenuItem.Name = "classSizeToolStripMenuItem";
            resources.ApplyResources(this.classSizeToolStripMenuItem, "classSizeToolStripMenuItem");
            this.classSizeToolStripMenuItem.Click += new System.EventHandler(this.classSizeToolStripMenuItem_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Tag = "Delete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripButtonCopy
            // 
            this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCopy, "toolStripButtonCopy");
            this.toolStripButtonCopy.Name = "toolStripButtonCopy";
            this.toolStripButtonCopy.Tag = "Copy";
            this.toolStripButtonCopy.Click += new System.EventHandler(this.toolStripButtonCopy_Click);
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Tag = "Rename";
            this.toolStripButtonRename.Click += new System.EventHandler(this.toolStripButtonRename_Click);
            // 
            // toolStripButtonReport
            // 
            this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
            this.toolStripButtonReport.Name = "toolStripButtonReport";
            this.toolStripButtonReport.Tag = "Report";
            this.toolStripButtonReport.Click += new System.EventHandler(this.toolStripButtonReport_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripDropDownButtonSynchronize
            // 
            this.toolStripDropDownButtonSynchronize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripDropDownButtonSynchronize, "toolStripDropDownButtonSynchronize");
            this.toolStripDropDownButtonSynchronize.Name = "toolStripDropDownButtonSynchronize";
            this.toolStripDropDownButtonSynchronize.Tag = "Synchronize";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
            // 
            // treeViewControlCatalogConduitClass
            // 
            this.treeViewControlCatalogConduitClass.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControlCatalogConduitClass.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            resources.ApplyResources(this.treeViewControlCatalogConduitClass, "treeViewControlCatalogConduitClass");
            this.treeViewControlCatalogConduitClass.EditAfterAdd = true;
            this.treeViewControlCatalogConduitClass.Name = "treeViewControlCatalogConduitClass";
            this.treeViewControlCatalogConduitClass.ReflectChildOrder = false;
            this.treeViewControlCatalogConduitClass.TreeModel = null;
            this.treeViewControlCatalogConduitClass.TreeViewImageList = null;
            this.treeViewControlCatalogConduitClass.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.treeViewControlCatalogConduitClass_TreeNodeSelectionChanged);
            this.treeViewControlCatalogConduitClass.TreeNodeSelectionEdited += new Syrofen.Framework.Adapting.TreeNodeSelectionEditedEventHandler(this.treeViewControlCatalogConduitClass_TreeNodeSelectionEdited);
            this.treeViewControlCatalogConduitClass.TreeNodeAdded += new Syrofen.Framework.Adapting.TreeNodeAddedEventHandler(this.treeViewControlCatalogConduitClass_TreeNodeAdded);
            this.treeViewControlCatalogConduitClass.TreeNodeRemoved += new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(this.treeViewControlCatalogConduitClass_TreeNodeRemoved);
            this.treeViewControlCatalogConduitClass.TreeNodeMoved += new Syrofen.Framework.Adapting.TreeNodeMovedEventHandler(this.treeViewControlCatalogConduitClass_TreeNodeMoved);
            this.treeViewControlCatalogConduitClass.TreeNodeChanged += new Syrofen.Framework.Adapting.TreeNodeChangedEventHandler(this.treeViewControlCatalogConduitClass_TreeNodeChanged);
            this.treeViewControlCatalogConduitClass.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.treeViewControlCatalogConduitClass_TreeNodeMenuRequested);
            // 
            // CatalogConduitClassTreeControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeViewControlCatalogConduitClass);
            this.Controls.Add(this.toolStripCatalogConduitClass);
            this.Name = "CatalogConduitClassTreeControl";
            this.toolStripCatalogConduitClass.ResumeLayout(false);
            this.toolStripCatalogConduitClass.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripCatalogConduitClass;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonCopy;
        private System.Windows.Forms.ToolStripButton toolStripButtonRename;
        private System.Windows.Forms.ToolStripButton toolStripButtonReport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonSynchronize;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        private Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx treeViewControlCatalogConduitClass;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonNew;
        private System.Windows.Forms.ToolStripMenuItem classToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem classSizeToolStripMenuItem;
    }
}
