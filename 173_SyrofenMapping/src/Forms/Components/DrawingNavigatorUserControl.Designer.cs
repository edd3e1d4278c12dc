namespace Syrofen.Mapping.Forms.Components
{
    partial class DrawingNavigatorUserControl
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
            if (disposing)
            {
                if (UserControlModel != null)
                {
                    DisposeEvents();
                    UserControlModel.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrawingNavigatorUserControl));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelControls = new System.Windows.Forms.Panel();
            this.panelNavigationControls = new System.Windows.Forms.Panel();
            this.comboBoxZoom = new Syrofen.Mapping.Forms.Components.ComboBoxEx();
            this.toolStripNavigation = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonPrevious = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomTo = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSelect = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAfterDraw = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.panelSelectionSet = new System.Windows.Forms.Panel();
            this.toolStripRefresh = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonReexecute = new System.Windows.Forms.ToolStripButton();
            this.menuButtonSelectQuery = new System.Windows.Forms.Button();
            this.comboBoxDrawingNavigatorSets = new System.Windows.Forms.ComboBox();
            this.flexGridControl = new Syrofen.Framework.Windows.Forms.Components.VirtualListViewControl();
            this.panelFlexGrid = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelStatus = new System.Windows.Forms.Label();
            this.panelControls.SuspendLayout();
            this.panelNavigationControls.SuspendLayout();
            this.toolStripNavigation.SuspendLayout();
            this.panelSelectionSet.SuspendLayout();
            this.toolStripRefresh.SuspendLayout();
            this.panelFlexGrid.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            // 
            // panelControls
            // 
            this.panelControls.BackColor = System.Drawing.SystemColors.Control;
            this.panelControls.Controls.Add(this.panelNavigationControls);
            this.panelControls.Controls.Add(this.panelSelectionSet);
            resources.ApplyResources(this.panelControls, "panelControls");
            this.panelControls.Name = "panelControls";
            // 
            // panelNavigationControls
            // 
            this.panelNavigationControls.Controls.Add(this.comboBoxZoom);
            this.panelNavigationControls.Controls.Add(this.toolStripNavigation);
            resources.ApplyResources(this.panelNavigationControls, "panelNavigationControls");
            this.panelNavigationControls.Name = "panelNavigationControls";
            // 
            // comboBoxZoom
            // 
            resources.ApplyResources(this.comboBoxZoom, "comboBoxZoom");
            this.comboBoxZoom.DropDownWidth = 86;
            this.comboBoxZoom.Name = "comboBoxZoom";
            this.comboBoxZoom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxZoom_KeyDown);
            // 
            // toolStripNavigation
            // 
            resources.ApplyResources(this.toolStripNavigation, "toolStripNavigation");
            this.toolStripNavigation.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripNavigation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPrevious,
            this.toolStripButtonZoomTo,
            this.toolStripButtonNext,
            this.toolStripSeparator1,
            this.toolStripButtonCopy,
            this.toolStripButtonRemove,
            this.toolStripSeparator2,
            this.toolStripButtonSelect,
            this.toolStripButtonAfterDraw,
            this.toolStripButtonRefresh,
            this.toolStripSeparator3,
            this.toolStripButtonHelp});
            this.toolStripNavigation.Name = "toolStripNavigation";
            this.toolStripNavigation.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripNavigation_ItemClicked);
            // 
            // toolStripButtonPrevious
            // 
            this.toolStripButtonPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPrevious, "toolStripButtonPrevious");
            this.toolStripButtonPrevious.Name = "toolStripButtonPrevious";
            this.toolStripButtonPrevious.Tag = "Previous";
            // 
            // toolStripButtonZoomTo
            // 
            this.toolStripButtonZoomTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonZoomTo, "toolStripButtonZoomTo");
            this.toolStripButtonZoomTo.Name = "toolStripButtonZoomTo";
            this.toolStripButtonZoomTo.Tag = "ZoomTo";
            // 
            // toolStripButtonNext
            // 
            this.toolStripButtonNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNext, "toolStripButtonNext");
            this.toolStripButtonNext.Name = "toolStripButtonNext";
            this.toolStripButtonNext.Tag = "Next";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonCopy
            // 
            this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCopy, "toolStripButtonCopy");
            this.toolStripButtonCopy.Name = "toolStripButtonCopy";
            this.toolStripButtonCopy.Tag = "Copy";
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRemove, "toolStripButtonRemove");
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Tag = "Remove";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonSelect
            // 
            this.toolStripButtonSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSelect, "toolStripButtonSelect");
            this.toolStripButtonSelect.Name = "toolStripButtonSelect";
            this.toolStripButtonSelect.Tag = "Select";
            this.toolStripButtonSelect.Click += new System.EventHandler(this.toolStripButtonSelect_Click);
            // 
            // toolStripButtonAfterDraw
            // 
            this.toolStripButtonAfterDraw.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonAfterDraw, "toolStripButtonAfterDraw");
            this.toolStripButtonAfterDraw.Name = "toolStripButtonAfterDraw";
            this.toolStripButtonAfterDraw.Tag = "AfterDraw";
            this.toolStripButtonAfterDraw.Click += new System.EventHandler(this.toolStripButtonAfterDraw_Click);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Tag = "Refresh";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // panelSelectionSet
            // 
            this.panelSelectionSet.Controls.Add(this.toolStripRefresh);
            this.panelSelectionSet.Controls.Add(this.menuButtonSelectQuery);
            this.panelSelectionSet.Controls.Add(this.comboBoxDrawingNavigatorSets);
            resources.ApplyResources(this.panelSelectionSet, "panelSelectionSet");
            this.panelSelectionSet.Name = "panelSelectionSet";
            // 
            // toolStripRefresh
            // 
            resources.ApplyResources(this.toolStripRefresh, "toolStripRefresh");
            this.toolStripRefresh.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripRefresh.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonReexecute});
            this.toolStripRefresh.Name = "toolStripRefresh";
            this.toolStripRefresh.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripNavigation_ItemClicked);
            // 
            // toolStripButtonReexecute
            // 
            this.toolStripButtonReexecute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonReexecute, "toolStripButtonReexecute");
            this.toolStripButtonReexecute.Name = "toolStripButtonReexecute";
            this.toolStripButtonReexecute.Tag = "Reexecute";
            // 
            // menuButtonSelectQuery
            // 
            resources.ApplyResources(this.menuButtonSelectQuery, "menuButtonSelectQuery");
            this.menuButtonSelectQuery.Name = "menuButtonSelectQuery";
            this.menuButtonSelectQuery.Click += new System.EventHandler(this.menuButtonSelectQuery_Click);
            // 
            // comboBoxDrawingNavigatorSets
            // 
            resources.ApplyResources(this.comboBoxDrawingNavigatorSets, "comboBoxDrawingNavigatorSets");
            this.comboBoxDrawingNavigatorSets.DisplayMember = "Label";
            this.comboBoxDrawingNavigatorSets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDrawingNavigatorSets.Name = "comboBoxDrawingNavigatorSets";
            this.comboBoxDrawingNavigatorSets.SelectionChangeCommitted += new System.EventHandler(this.comboBoxDrawingNavigatorSets_SelectionChangeCommitted);
            // 
            // flexGridControl
            // 
            this.flexGridControl.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.flexGridControl, "flexGridControl");
            this.flexGridControl.ListViewLargeImageList = null;
            this.flexGridControl.ListViewModel = null;
            this.flexGridControl.ListViewSmallImageList = null;
            this.flexGridControl.Name = "flexGridControl";
            this.flexGridControl.OverrideDoubleClick = false;
            this.flexGridControl.Position = -1;
            this.flexGridControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControl_ItemsChanged);
            // 
            // panelFlexGrid
            // 
            resources.ApplyResources(this.panelFlexGrid, "panelFlexGrid");
            this.panelFlexGrid.Controls.Add(this.flexGridControl);
            this.panelFlexGrid.Name = "panelFlexGrid";
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelStatus);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // DrawingNavigatorUserControl
            // 
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelFlexGrid);
            this.Controls.Add(this.panelControls);
            this.Name = "DrawingNavigatorUserControl";
            resources.ApplyResources(this, "$this");
            this.panelControls.ResumeLayout(false);
            this.panelNavigationControls.ResumeLayout(false);
            this.toolStripNavigation.ResumeLayout(false);
            this.toolStripNavigation.PerformLayout();
            this.panelSelectionSet.ResumeLayout(false);
            this.panelSelectionSet.PerformLayout();
            this.toolStripRefresh.ResumeLayout(false);
            this.toolStripRefresh.PerformLayout();
            this.panelFlexGrid.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel panelControls;
        private System.Windows.Forms.Panel panelNavigationControls;
        private System.Windows.Forms.Panel panelSelectionSet;
        private Syrofen.Framework.Windows.Forms.Components.VirtualListViewControl flexGridControl;
        private Syrofen.Mapping.Forms.Components.ComboBoxEx comboBoxZoom;
        private System.Windows.Forms.ComboBox comboBoxDrawingNavigatorSets;
        private System.Windows.Forms.Button menuButtonSelectQuery;
        private System.Windows.Forms.Panel panelFlexGrid;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Label labelStatus;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripNavigation;
        private System.Windows.Forms.ToolStripButton toolStripButtonPrevious;
        private System.Windows.Forms.ToolStripButton toolStripButtonZoomTo;
        private System.Windows.Forms.ToolStripButton toolStripButtonNext;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonCopy;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemove;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonSelect;
        private System.Windows.Forms.ToolStripButton toolStripButtonAfterDraw;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripRefresh;
        private System.Windows.Forms.ToolStripButton toolStripButtonReexecute;
    }
}
