namespace Syrofen.StormSewerProduct.UserControls.Components.DTM {
	partial class DTMDockingUserControl {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DTMDockingUserControl));
			this.toolStripDTM = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonSetActive = new System.Windows.Forms.ToolStripButton();
			this.toolStripSplitButtonTraceDown = new System.Windows.Forms.ToolStripSplitButton();
			this.toolStripMenuItemTraceDown = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemClear = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonZoomTo = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonCatchmentDelineation = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonCatchmentDelineationSetting = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonGutterCrossSection = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.listViewControlDTM = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripDTM.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripDTM
			// 
			this.toolStripDTM.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripDTM.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripSeparator1,
            this.toolStripButtonEdit,
            this.toolStripSeparator2,
            this.toolStripButtonSetActive,
            this.toolStripSplitButtonTraceDown,
            this.toolStripSeparator3,
            this.toolStripButtonZoomTo,
            this.toolStripSeparator4,
            this.toolStripButtonCatchmentDelineation,
            this.toolStripButtonCatchmentDelineationSetting,
            this.toolStripButtonGutterCrossSection,
            this.toolStripSeparator5,
            this.toolStripButtonHelp});
			this.toolStripDTM.Location = new System.Drawing.Point(0, 0);
			this.toolStripDTM.Name = "toolStripDTM";
			this.toolStripDTM.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			this.toolStripDTM.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStripDTM.Size = new System.Drawing.Size(347, 25);
			this.toolStripDTM.TabIndex = 2;
			this.toolStripDTM.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripDTM_ItemClicked);
			// 
			// toolStripButtonNew
			// 
			this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonNew.Enabled = false;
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
			// toolStripButtonSetActive
			// 
			this.toolStripButtonSetActive.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSetActive.Enabled = false;
			this.toolStripButtonSetActive.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSetActive.Image")));
			this.toolStripButtonSetActive.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSetActive.Name = "toolStripButtonSetActive";
			this.toolStripButtonSetActive.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonSetActive.Tag = "SetActive";
			// 
			// toolStripSplitButtonTraceDown
			// 
			this.toolStripSplitButtonTraceDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripSplitButtonTraceDown.DoubleClickEnabled = true;
			this.toolStripSplitButtonTraceDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemTraceDown,
            this.toolStripMenuItemClear});
			this.toolStripSplitButtonTraceDown.Enabled = false;
			this.toolStripSplitButtonTraceDown.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonTraceDown.Image")));
			this.toolStripSplitButtonTraceDown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripSplitButtonTraceDown.Name = "toolStripSplitButtonTraceDown";
			this.toolStripSplitButtonTraceDown.Size = new System.Drawing.Size(32, 22);
			this.toolStripSplitButtonTraceDown.Tag = "";
			this.toolStripSplitButtonTraceDown.Text = "toolStripSplitButton1";
			this.toolStripSplitButtonTraceDown.ButtonClick += new System.EventHandler(this.toolStripSplitButtonTraceDown_ButtonClick);
			// 
			// toolStripMenuItemTraceDown
			// 
			this.toolStripMenuItemTraceDown.Name = "toolStripMenuItemTraceDown";
			this.toolStripMenuItemTraceDown.Size = new System.Drawing.Size(180, 22);
			this.toolStripMenuItemTraceDown.Tag = "TraceDown";
			// 
			// toolStripMenuItemClear
			// 
			this.toolStripMenuItemClear.Name = "toolStripMenuItemClear";
			this.toolStripMenuItemClear.Size = new System.Drawing.Size(180, 22);
			this.toolStripMenuItemClear.Tag = "";
			this.toolStripMenuItemClear.Text = "toolStripMenuItem2";
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonZoomTo
			// 
			this.toolStripButtonZoomTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonZoomTo.Enabled = false;
			this.toolStripButtonZoomTo.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoomTo.Image")));
			this.toolStripButtonZoomTo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoomTo.Name = "toolStripButtonZoomTo";
			this.toolStripButtonZoomTo.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonZoomTo.Tag = "ZoomTo";
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonCatchmentDelineation
			// 
			this.toolStripButtonCatchmentDelineation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonCatchmentDelineation.Enabled = false;
			this.toolStripButtonCatchmentDelineation.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCatchmentDelineation.Image")));
			this.toolStripButtonCatchmentDelineation.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonCatchmentDelineation.Name = "toolStripButtonCatchmentDelineation";
			this.toolStripButtonCatchmentDelineation.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonCatchmentDelineation.Tag = "Catchment";
			this.toolStripButtonCatchmentDelineation.Text = "toolStripButtonCatmentDelineation";
			this.toolStripButtonCatchmentDelineation.ToolTipText = "Run Catchment Delineation";
			// 
			// toolStripButtonCatchmentDelineationSetting
			// 
			this.toolStripButtonCatchmentDelineationSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonCatchmentDelineationSetting.Enabled = false;
			this.toolStripButtonCatchmentDelineationSetting.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCatchmentDelineationSetting.Image")));
			this.toolStripButtonCatchmentDelineationSetting.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonCatchmentDelineationSetting.Name = "toolStripButtonCatchmentDelineationSetting";
			this.toolStripButtonCatchmentDelineationSetting.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonCatchmentDelineationSetting.Tag = "CatchmentDelineationSetting";
			this.toolStripButtonCatchmentDelineationSetting.Text = "toolStripButton1";
			// 
			// toolStripButtonGutterCrossSection
			// 
			this.toolStripButtonGutterCrossSection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonGutterCrossSection.Enabled = false;
			this.toolStripButtonGutterCrossSection.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonGutterCrossSection.Image")));
			this.toolStripButtonGutterCrossSection.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonGutterCrossSection.Name = "toolStripButtonGutterCrossSection";
			this.toolStripButtonGutterCrossSection.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonGutterCrossSection.Tag = "DeriveGutterCrossSection";
			this.toolStripButtonGutterCrossSection.Text = "toolStripButtonGutterCrossSection";
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonHelp.Enabled = false;
			this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
			this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonHelp.Tag = "Help";
			// 
			// listViewControlDTM
			// 
			this.listViewControlDTM.BackColor = System.Drawing.SystemColors.Window;
			this.listViewControlDTM.CanEditDelegate = null;
			this.listViewControlDTM.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewControlDTM.IncludeEditContextMenuItem = true;
			this.listViewControlDTM.ListViewLargeImageList = null;
			this.listViewControlDTM.ListViewModel = null;
			this.listViewControlDTM.ListViewSmallImageList = null;
			this.listViewControlDTM.Location = new System.Drawing.Point(0, 25);
			this.listViewControlDTM.Name = "listViewControlDTM";
			this.listViewControlDTM.OverrideDoubleClick = false;
			this.listViewControlDTM.Position = -1;
			this.listViewControlDTM.Size = new System.Drawing.Size(347, 259);
			this.listViewControlDTM.TabIndex = 3;
			this.listViewControlDTM.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlDTM_PositionChanged);
			this.listViewControlDTM.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.listViewControlDTM_SelectionEdited);
			this.listViewControlDTM.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlDTM_MenuRequested);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// DTMDockingUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listViewControlDTM);
			this.Controls.Add(this.toolStripDTM);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "DTMDockingUserControl";
			this.Size = new System.Drawing.Size(347, 284);
			this.toolStripDTM.ResumeLayout(false);
			this.toolStripDTM.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripDTM;
		private System.Windows.Forms.ToolStripButton toolStripButtonNew;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.ToolStripButton toolStripButtonRename;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton toolStripButtonSetActive;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
		private Framework.Windows.Forms.Components.ListViewControlEx listViewControlDTM;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoomTo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonTraceDown;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTraceDown;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClear;
        private System.Windows.Forms.ToolStripButton toolStripButtonCatchmentDelineation;
        private System.Windows.Forms.ToolStripButton toolStripButtonCatchmentDelineationSetting;
        private System.Windows.Forms.ToolStripButton toolStripButtonGutterCrossSection;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
	}
}
