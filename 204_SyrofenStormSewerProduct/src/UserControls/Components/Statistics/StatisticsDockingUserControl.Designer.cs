using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.StormSewerProduct.UserControls.Components.Statistics
{
    partial class StatisticsDockingUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private ListViewControlEx listViewControlStatistics;
        private ToolStripEx toolStripStatistics;
        private ToolStripButton toolStripButtonNew;
        private ToolStripButton toolStripButtonDelete;
        private ToolStripButton toolStripButtonRename;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonEdit;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonStatistics;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonHelp;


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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticsDockingUserControl));
            this.listViewControlStatistics = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.toolStripStatistics = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonStatistics = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripStatistics.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewControlStatistics
            // 
            this.listViewControlStatistics.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewControlStatistics.ListViewLargeImageList = null;
            this.listViewControlStatistics.ListViewModel = null;
            this.listViewControlStatistics.ListViewSmallImageList = null;
            this.listViewControlStatistics.Location = new System.Drawing.Point(0, 25);
            this.listViewControlStatistics.Name = "listViewControlStatistics";
            this.listViewControlStatistics.OverrideDoubleClick = false;
            this.listViewControlStatistics.Size = new System.Drawing.Size(300, 375);
            this.listViewControlStatistics.TabIndex = 0;
            this.listViewControlStatistics.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(listViewControlStatistics_PositionChanged);
            this.listViewControlStatistics.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlStatistics_MenuRequested);
            this.listViewControlStatistics.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.listViewControlStatistics_SelectionEdited);
            // 
            // toolStripStatistics
            // 
            this.toolStripStatistics.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripStatistics.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripSeparator1,
            this.toolStripButtonEdit,
            this.toolStripSeparator2,
            this.toolStripButtonStatistics,
            this.toolStripSeparator3,
            this.toolStripButtonHelp});
            this.toolStripStatistics.Location = new System.Drawing.Point(0, 0);
            this.toolStripStatistics.Name = "toolStripStatistics";
            this.toolStripStatistics.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripStatistics.Size = new System.Drawing.Size(300, 25);
            this.toolStripStatistics.TabIndex = 1;
            this.toolStripStatistics.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripStatistics_ItemClicked);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNew.Image")));
            this.toolStripButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonNew.Tag = "New";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Enabled = false;
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDelete.Tag = "Delete";
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRename.Enabled = false;
            this.toolStripButtonRename.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRename.Image")));
            this.toolStripButtonRename.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonRename.Tag = "Rename";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEdit.Enabled = false;
            this.toolStripButtonEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEdit.Image")));
            this.toolStripButtonEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonEdit.Tag = "Edit";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonStatistics
            // 
            this.toolStripButtonStatistics.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStatistics.Enabled = false;
            this.toolStripButtonStatistics.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonStatistics.Image")));
            this.toolStripButtonStatistics.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStatistics.Name = "toolStripButtonStatistics";
            this.toolStripButtonStatistics.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonStatistics.Tag = "Statistics";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
            this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // StatisticsDockingUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listViewControlStatistics);
            this.Controls.Add(this.toolStripStatistics);
            this.Name = "StatisticsDockingUserControl";
            this.Size = new System.Drawing.Size(300, 400);
            this.toolStripStatistics.ResumeLayout(false);
            this.toolStripStatistics.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
