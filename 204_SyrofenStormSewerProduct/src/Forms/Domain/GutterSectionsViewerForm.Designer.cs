using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.StormSewer.Components;

namespace Syrofen.StormSewerProduct.Forms.Domain
{
    partial class GutterSectionsViewerForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GutterSectionsViewerForm));
            this.splitContainerGutterSections = new System.Windows.Forms.SplitContainer();
            this.sectionsListView = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.toolStrip1 = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.cmdUp = new System.Windows.Forms.ToolStripButton();
            this.cmdDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmdMoveToUptreamGutter = new System.Windows.Forms.ToolStripDropDownButton();
            this.cmdMoveToDownStreamGutter = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSplitButtonSections = new System.Windows.Forms.ToolStripSplitButton();
            this.buildFromTerrainModelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.splitContainerResults = new System.Windows.Forms.SplitContainer();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.cxViewPage = new System.Windows.Forms.TabPage();
            this.cxControl = new Syrofen.StormSewer.Components.CrossSectionViewerControl();
            this.cxDataView = new System.Windows.Forms.TabPage();
            this.irregularGutterPointsControl = new CollectionFieldDefinitionControl();
            this.pg = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.panelTopLevelClientArea.SuspendLayout();
            this.splitContainerGutterSections.Panel1.SuspendLayout();
            this.splitContainerGutterSections.Panel2.SuspendLayout();
            this.splitContainerGutterSections.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.splitContainerResults.Panel1.SuspendLayout();
            this.splitContainerResults.Panel2.SuspendLayout();
            this.splitContainerResults.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.cxViewPage.SuspendLayout();
            this.cxDataView.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.splitContainerGutterSections);
            this.panelTopLevelClientArea.Margin = new System.Windows.Forms.Padding(4);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, false);
            this.panelTopLevelClientArea.Size = new System.Drawing.Size(912, 752);
            // 
            // splitContainerGutterSections
            // 
            this.splitContainerGutterSections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerGutterSections.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerGutterSections.Location = new System.Drawing.Point(0, 0);
            this.splitContainerGutterSections.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.splitContainerGutterSections.Name = "splitContainerGutterSections";
            // 
            // splitContainerGutterSections.Panel1
            // 
            this.splitContainerGutterSections.Panel1.Controls.Add(this.sectionsListView);
            this.splitContainerGutterSections.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainerGutterSections.Panel2
            // 
            this.splitContainerGutterSections.Panel2.Controls.Add(this.splitContainerResults);
            this.splitContainerGutterSections.Size = new System.Drawing.Size(912, 752);
            this.splitContainerGutterSections.SplitterDistance = 238;
            this.splitContainerGutterSections.TabIndex = 0;
            // 
            // sectionsListView
            // 
            this.sectionsListView.BackColor = System.Drawing.SystemColors.Window;
            this.sectionsListView.CanEditDelegate = null;
            this.sectionsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sectionsListView.IncludeEditContextMenuItem = true;
            this.sectionsListView.ListViewLargeImageList = null;
            this.sectionsListView.ListViewModel = null;
            this.sectionsListView.ListViewSmallImageList = null;
            this.sectionsListView.Location = new System.Drawing.Point(0, 27);
            this.sectionsListView.Margin = new System.Windows.Forms.Padding(4);
            this.sectionsListView.Name = "sectionsListView";
            this.sectionsListView.OverrideDoubleClick = false;
            this.sectionsListView.Position = -1;
            this.sectionsListView.Size = new System.Drawing.Size(238, 725);
            this.sectionsListView.TabIndex = 2;
            this.sectionsListView.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.sectionsListView_PositionChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmdUp,
            this.cmdDown,
            this.toolStripSeparator1,
            this.cmdMoveToUptreamGutter,
            this.cmdMoveToDownStreamGutter,
            this.toolStripSeparator2,
            this.toolStripSplitButtonSections,
            this.toolStripSeparator3,
            this.toolStripButtonHelp});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(238, 27);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // cmdUp
            // 
            this.cmdUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cmdUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.Size = new System.Drawing.Size(23, 24);
            this.cmdUp.Text = "toolStripButton1";
            this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
            // 
            // cmdDown
            // 
            this.cmdDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cmdDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.Size = new System.Drawing.Size(23, 24);
            this.cmdDown.Text = "toolStripButton2";
            this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // cmdMoveToUptreamGutter
            // 
            this.cmdMoveToUptreamGutter.Name = "cmdMoveToUptreamGutter";
            this.cmdMoveToUptreamGutter.Size = new System.Drawing.Size(14, 24);
            this.cmdMoveToUptreamGutter.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.cmdMoveToUptreamGutter_DropDownItemClicked);
            this.cmdMoveToUptreamGutter.Click += new System.EventHandler(this.cmdMoveToUptreamGutter_Click);
            // 
            // cmdMoveToDownStreamGutter
            // 
            this.cmdMoveToDownStreamGutter.Name = "cmdMoveToDownStreamGutter";
            this.cmdMoveToDownStreamGutter.Size = new System.Drawing.Size(14, 24);
            this.cmdMoveToDownStreamGutter.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.cmdMoveToDownStreamGutter_DropDownItemClicked);
            this.cmdMoveToDownStreamGutter.Click += new System.EventHandler(this.cmdMoveToDownStreamGutter_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripSplitButtonSections
            // 
            this.toolStripSplitButtonSections.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buildFromTerrainModelToolStripMenuItem,
            this.toolStripMenuItem1,
            this.optionsToolStripMenuItem});
            this.toolStripSplitButtonSections.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonSections.Image")));
            this.toolStripSplitButtonSections.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButtonSections.Name = "toolStripSplitButtonSections";
            this.toolStripSplitButtonSections.Size = new System.Drawing.Size(92, 24);
            this.toolStripSplitButtonSections.Text = "[Build]";
            // 
            // buildFromTerrainModelToolStripMenuItem
            // 
            this.buildFromTerrainModelToolStripMenuItem.Name = "buildFromTerrainModelToolStripMenuItem";
            this.buildFromTerrainModelToolStripMenuItem.Size = new System.Drawing.Size(251, 26);
            this.buildFromTerrainModelToolStripMenuItem.Text = "Build from Terrain Model";
            this.buildFromTerrainModelToolStripMenuItem.Click += new System.EventHandler(this.cmdBuildSections_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(248, 6);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(251, 26);
            this.optionsToolStripMenuItem.Text = "Options";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // splitContainerResults
            // 
            this.splitContainerResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerResults.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerResults.Location = new System.Drawing.Point(0, 0);
            this.splitContainerResults.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.splitContainerResults.Name = "splitContainerResults";
            this.splitContainerResults.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerResults.Panel1
            // 
            this.splitContainerResults.Panel1.Controls.Add(this.tabControl);
            // 
            // splitContainerResults.Panel2
            // 
            this.splitContainerResults.Panel2.Controls.Add(this.pg);
            this.splitContainerResults.Size = new System.Drawing.Size(670, 752);
            this.splitContainerResults.SplitterDistance = 511;
            this.splitContainerResults.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.cxViewPage);
            this.tabControl.Controls.Add(this.cxDataView);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(670, 511);
            this.tabControl.TabIndex = 0;
            // 
            // cxViewPage
            // 
            this.cxViewPage.Controls.Add(this.cxControl);
            this.cxViewPage.Location = new System.Drawing.Point(4, 25);
            this.cxViewPage.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cxViewPage.Name = "cxViewPage";
            this.cxViewPage.Size = new System.Drawing.Size(662, 482);
            this.cxViewPage.TabIndex = 0;
            this.cxViewPage.Text = "Cross Section";
            // 
            // cxControl
            // 
            this.cxControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cxControl.SyrofenContainerControlModel = null;
            this.cxControl.Location = new System.Drawing.Point(0, 0);
            this.cxControl.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cxControl.Name = "cxControl";
            this.cxControl.Size = new System.Drawing.Size(662, 482);
            this.cxControl.TabIndex = 0;
            // 
            // cxDataView
            // 
            this.cxDataView.Controls.Add(this.irregularGutterPointsControl);
            this.cxDataView.Location = new System.Drawing.Point(4, 25);
            this.cxDataView.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cxDataView.Name = "cxDataView";
            this.cxDataView.Size = new System.Drawing.Size(60, 3);
            this.cxDataView.TabIndex = 1;
            this.cxDataView.Text = "Data";
            // 
            // irregularGutterPointsControl
            // 
            this.irregularGutterPointsControl.CollectionDomainFieldDefinition = null;
            this.irregularGutterPointsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.irregularGutterPointsControl.Location = new System.Drawing.Point(0, 0);
            this.irregularGutterPointsControl.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.irregularGutterPointsControl.Name = "irregularGutterPointsControl";
            this.irregularGutterPointsControl.NoCollectionDisplayText = "<No Collection>";
            this.irregularGutterPointsControl.Size = new System.Drawing.Size(60, 3);
            this.irregularGutterPointsControl.TabIndex = 0;
            // 
            // pg
            // 
            this.pg.AllowModelChange = true;
            this.pg.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
            this.pg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pg.ElementEditorModel = null;
            this.pg.HasUserDefinedAmbiguousSelectionLabel = false;
            this.pg.IgnoreEqualCheck = false;
            this.pg.Location = new System.Drawing.Point(0, 0);
            this.pg.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pg.Name = "pg";
            this.pg.PropertyGridHelpVisible = true;
            this.pg.PropertyGridToolbarVisible = false;
            this.pg.ShowCustomizations = false;
            this.pg.ShowToolbar = false;
            this.pg.Size = new System.Drawing.Size(670, 237);
            this.pg.TabIndex = 1;
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
            this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Size = new System.Drawing.Size(24, 24);
            this.toolStripButtonHelp.Tag = "Help";
            this.toolStripButtonHelp.Text = "toolStripButton1";
            this.toolStripButtonHelp.Click += new System.EventHandler(this.HelpClicked);
            // 
            // GutterSectionsViewerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(912, 752);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "GutterSectionsViewerForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, true);
            this.Text = "GutterSectionsViewerForm";
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.splitContainerGutterSections.Panel1.ResumeLayout(false);
            this.splitContainerGutterSections.Panel1.PerformLayout();
            this.splitContainerGutterSections.Panel2.ResumeLayout(false);
            this.splitContainerGutterSections.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainerResults.Panel1.ResumeLayout(false);
            this.splitContainerResults.Panel2.ResumeLayout(false);
            this.splitContainerResults.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.cxViewPage.ResumeLayout(false);
            this.cxDataView.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainerGutterSections;
        private System.Windows.Forms.SplitContainer splitContainerResults;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage cxViewPage;
        private System.Windows.Forms.TabPage cxDataView;
        private CrossSectionViewerControl cxControl;
        private ToolStripEx toolStrip1;
        private System.Windows.Forms.ToolStripButton cmdUp;
        private System.Windows.Forms.ToolStripButton cmdDown;
        private PropertyGridControl pg;
        private CollectionFieldDefinitionControl irregularGutterPointsControl;
        private ListViewControlEx sectionsListView;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripDropDownButton cmdMoveToUptreamGutter;
        private System.Windows.Forms.ToolStripDropDownButton cmdMoveToDownStreamGutter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonSections;
        private System.Windows.Forms.ToolStripMenuItem buildFromTerrainModelToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
    }
}
