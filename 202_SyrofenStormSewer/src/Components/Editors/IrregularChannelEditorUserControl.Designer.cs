namespace Syrofen.StormSewer.Components.Editors {
   public partial class IrregularChannelEditorUserControl {
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (disposing && (components != null)) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
      #region Windows Form Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
            this.panelTopContainer = new System.Windows.Forms.Panel();
            this.panelChart = new System.Windows.Forms.Panel();
            this.irrSecTChart = new Steema.TeeChart.TChart();
            this.statusBarMessages = new System.Windows.Forms.StatusBar();
            this.statusBarPanelStatus = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelMessages = new System.Windows.Forms.StatusBarPanel();
            this.splitterMid = new System.Windows.Forms.Splitter();
            this.panelTop = new System.Windows.Forms.Panel();
            this.splitterTopVertical = new System.Windows.Forms.Splitter();
            this.panelTopRight = new System.Windows.Forms.Panel();
            this.irregularSectionOverbankControl = new Syrofen.StormSewer.Components.Editors.IrregularSectionOverbankControl();
            this.panelSegments = new System.Windows.Forms.Panel();
            this.panelTopLeft = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlGeometry = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.collectionEditorToolbarUserControl = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.panelTopContainer.SuspendLayout();
            this.panelChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMessages)).BeginInit();
            this.panelTop.SuspendLayout();
            this.panelTopRight.SuspendLayout();
            this.panelSegments.SuspendLayout();
            this.panelTopLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopContainer
            // 
            this.panelTopContainer.Controls.Add(this.panelChart);
            this.panelTopContainer.Controls.Add(this.statusBarMessages);
            this.panelTopContainer.Controls.Add(this.splitterMid);
            this.panelTopContainer.Controls.Add(this.panelTop);
            this.panelTopContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTopContainer.Location = new System.Drawing.Point(0, 0);
            this.panelTopContainer.Name = "panelTopContainer";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopContainer, true);
            this.panelTopContainer.Size = new System.Drawing.Size(538, 336);
            this.panelTopContainer.TabIndex = 7;
            // 
            // panelChart
            // 
            this.panelChart.Controls.Add(this.irrSecTChart);
            this.panelChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelChart.Location = new System.Drawing.Point(0, 158);
            this.panelChart.Name = "panelChart";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelChart, true);
            this.panelChart.Size = new System.Drawing.Size(538, 153);
            this.panelChart.TabIndex = 5;
            // 
            // irrSecTChart
            // 
            this.irrSecTChart.Aspect.View3D = false;
            this.irrSecTChart.Aspect.ZOffset = 0D;
            this.irrSecTChart.Aspect.Zoom = 5;
            this.irrSecTChart.Aspect.ZoomFloat = 5F;
            this.irrSecTChart.Aspect.ZoomText = false;
            this.irrSecTChart.Axes.Bottom.Automatic = false;
            this.irrSecTChart.Axes.Bottom.AutomaticMaximum = false;
            this.irrSecTChart.Axes.Bottom.AutomaticMinimum = false;
            this.irrSecTChart.Axes.Bottom.AxisPen.Visible = false;
            this.irrSecTChart.Axes.Bottom.Grid.Centered = true;
            this.irrSecTChart.Axes.Bottom.Grid.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.irrSecTChart.Axes.Bottom.Labels.ValueFormat = "0.0";
            this.irrSecTChart.Axes.Bottom.LogarithmicBase = 0;
            this.irrSecTChart.Axes.Bottom.Maximum = 24;
            this.irrSecTChart.Axes.Bottom.Minimum = 0;
            this.irrSecTChart.Axes.Bottom.PositionUnits = Steema.TeeChart.PositionUnits.Pixels;
            this.irrSecTChart.Axes.Bottom.Ticks.Length = 0;
            this.irrSecTChart.Axes.Bottom.Title.Lines = new string[] {
        global::Syrofen.Support.Support.TextManager.Current["IrregularChannelCollection_Station"]};
            this.irrSecTChart.Axes.Left.Automatic = false;
            this.irrSecTChart.Axes.Left.AutomaticMaximum = false;
            this.irrSecTChart.Axes.Left.AutomaticMinimum = false;
            this.irrSecTChart.Axes.Left.AxisPen.Visible = false;
            this.irrSecTChart.Axes.Left.Grid.Centered = true;
            this.irrSecTChart.Axes.Left.Labels.ValueFormat = "0.0";
            this.irrSecTChart.Axes.Left.LogarithmicBase = 0;
            this.irrSecTChart.Axes.Left.Maximum = 571;
            this.irrSecTChart.Axes.Left.Minimum = 25;
            this.irrSecTChart.Axes.Left.Ticks.Length = 0;
            this.irrSecTChart.Axes.Left.Title.Lines = new string[] {
        global::Syrofen.Support.Support.TextManager.Current["IrregularChannelCollection_Elevation"]};
            this.irrSecTChart.Axes.Top.Visible = false;
            this.irrSecTChart.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.irrSecTChart.Cursor = System.Windows.Forms.Cursors.Default;
            this.irrSecTChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.irrSecTChart.Header.Lines = new string[0];
            this.irrSecTChart.Legend.Visible = false;
            this.irrSecTChart.Location = new System.Drawing.Point(0, 0);
            this.irrSecTChart.Name = "irrSecTChart";
            this.irrSecTChart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
            this.irrSecTChart.Panel.Bevel.Width = 0;
            this.irrSecTChart.Panel.Brush.Color = System.Drawing.SystemColors.ControlLightLight;
            this.irrSecTChart.Panel.Shadow.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.irrSecTChart.Panel.Shadow.Brush.ForegroundColor = System.Drawing.Color.Transparent;
            this.helpProviderSyrofenForm.SetShowHelp(this.irrSecTChart, false);
            this.irrSecTChart.Size = new System.Drawing.Size(538, 153);
            this.irrSecTChart.TabIndex = 8;
            this.irrSecTChart.Walls.Back.ApplyDark = false;
            this.irrSecTChart.Walls.Back.Bevel.Width = 0;
            this.irrSecTChart.Walls.Back.Brush.Visible = false;
            this.irrSecTChart.Walls.Bottom.Bevel.Width = 0;
            this.irrSecTChart.Walls.Left.Bevel.Width = 0;
            this.irrSecTChart.Walls.Right.Bevel.Width = 0;
            // 
            // statusBarMessages
            // 
            this.statusBarMessages.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.statusBarMessages.Location = new System.Drawing.Point(0, 311);
            this.statusBarMessages.Name = "statusBarMessages";
            this.statusBarMessages.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelStatus,
            this.statusBarPanelMessages});
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarMessages, true);
            this.statusBarMessages.ShowPanels = true;
            this.statusBarMessages.Size = new System.Drawing.Size(538, 25);
            this.statusBarMessages.TabIndex = 8;
            // 
            // statusBarPanelStatus
            // 
            this.statusBarPanelStatus.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.statusBarPanelStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.statusBarPanelStatus.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            this.statusBarPanelStatus.MinWidth = 16;
            this.statusBarPanelStatus.Name = "statusBarPanelStatus";
            this.statusBarPanelStatus.Width = 16;
            // 
            // statusBarPanelMessages
            // 
            this.statusBarPanelMessages.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.statusBarPanelMessages.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            this.statusBarPanelMessages.Name = "statusBarPanelMessages";
            this.statusBarPanelMessages.Width = 505;
            // 
            // splitterMid
            // 
            this.splitterMid.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterMid.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.splitterMid.Location = new System.Drawing.Point(0, 155);
            this.splitterMid.Name = "splitterMid";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterMid, true);
            this.splitterMid.Size = new System.Drawing.Size(538, 3);
            this.splitterMid.TabIndex = 6;
            this.splitterMid.TabStop = false;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.splitterTopVertical);
            this.panelTop.Controls.Add(this.panelTopRight);
            this.panelTop.Controls.Add(this.panelTopLeft);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTop, true);
            this.panelTop.Size = new System.Drawing.Size(538, 155);
            this.panelTop.TabIndex = 4;
            // 
            // splitterTopVertical
            // 
            this.splitterTopVertical.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.splitterTopVertical.Location = new System.Drawing.Point(248, 0);
            this.splitterTopVertical.Name = "splitterTopVertical";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterTopVertical, true);
            this.splitterTopVertical.Size = new System.Drawing.Size(3, 155);
            this.splitterTopVertical.TabIndex = 4;
            this.splitterTopVertical.TabStop = false;
            // 
            // panelTopRight
            // 
            this.panelTopRight.Controls.Add(this.irregularSectionOverbankControl);
            this.panelTopRight.Controls.Add(this.panelSegments);
            this.panelTopRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTopRight.Location = new System.Drawing.Point(248, 0);
            this.panelTopRight.Name = "panelTopRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopRight, true);
            this.panelTopRight.Size = new System.Drawing.Size(290, 155);
            this.panelTopRight.TabIndex = 2;
            // 
            // irregularSectionOverbankControl
            // 
            this.irregularSectionOverbankControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.irregularSectionOverbankControl.SyrofenContainerControlModel = null;
            this.irregularSectionOverbankControl.Location = new System.Drawing.Point(0, 0);
            this.irregularSectionOverbankControl.Name = "irregularSectionOverbankControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.irregularSectionOverbankControl, true);
            this.irregularSectionOverbankControl.Size = new System.Drawing.Size(290, 155);
            this.irregularSectionOverbankControl.TabIndex = 1;
            // 
            // panelSegments
            // 
            this.panelSegments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSegments.Location = new System.Drawing.Point(0, 0);
            this.panelSegments.Name = "panelSegments";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelSegments, true);
            this.panelSegments.Size = new System.Drawing.Size(290, 155);
            this.panelSegments.TabIndex = 2;
            // 
            // panelTopLeft
            // 
            this.panelTopLeft.Controls.Add(this.collectionFieldDefinitionControlGeometry);
            this.panelTopLeft.Controls.Add(this.collectionEditorToolbarUserControl);
            this.panelTopLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTopLeft.Location = new System.Drawing.Point(0, 0);
            this.panelTopLeft.Name = "panelTopLeft";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLeft, true);
            this.panelTopLeft.Size = new System.Drawing.Size(248, 155);
            this.panelTopLeft.TabIndex = 3;
            // 
            // collectionFieldDefinitionControlGeometry
            // 
            this.collectionFieldDefinitionControlGeometry.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlGeometry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.collectionFieldDefinitionControlGeometry.Location = new System.Drawing.Point(0, 28);
            this.collectionFieldDefinitionControlGeometry.Name = "collectionFieldDefinitionControlGeometry";
            this.collectionFieldDefinitionControlGeometry.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlGeometry, true);
            this.collectionFieldDefinitionControlGeometry.Size = new System.Drawing.Size(248, 127);
            this.collectionFieldDefinitionControlGeometry.TabIndex = 0;
            this.collectionFieldDefinitionControlGeometry.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.GeometryCollection_ItemsChanged);
            this.collectionFieldDefinitionControlGeometry.FlexGridControl.AfterGlobalEdit += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.FlexGridControl_AfterGlobalEdit);
            this.collectionFieldDefinitionControlGeometry.FlexGridControl.FormatChanged += this.irregularSectionOverbankControl_ValueChanged;
            // 
            // collectionEditorToolbarUserControl
            // 
            this.collectionEditorToolbarUserControl.DeleteStatusDelegate = null;
            this.collectionEditorToolbarUserControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.collectionEditorToolbarUserControl.SyrofenContainerControlModel = null;
            this.collectionEditorToolbarUserControl.IsGraphable = false;
            this.collectionEditorToolbarUserControl.IsReportable = true;
            this.collectionEditorToolbarUserControl.IsTablable = false;
            this.collectionEditorToolbarUserControl.Location = new System.Drawing.Point(0, 0);
            this.collectionEditorToolbarUserControl.Name = "collectionEditorToolbarUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionEditorToolbarUserControl, false);
            this.collectionEditorToolbarUserControl.Size = new System.Drawing.Size(248, 28);
            this.collectionEditorToolbarUserControl.TabIndex = 9;
            this.collectionEditorToolbarUserControl.DeleteClicked += new System.EventHandler(this.collectionEditorToolbarUserControl_DeleteClicked);
            this.collectionEditorToolbarUserControl.ReportClicked += new System.EventHandler(this.collectionEditorToolbarUserControl_ReportClicked);
            // 
            // IrregularChannelEditorUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelTopContainer);
            this.Name = "IrregularChannelEditorUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Size = new System.Drawing.Size(538, 336);
            this.panelTopContainer.ResumeLayout(false);
            this.panelChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMessages)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTopRight.ResumeLayout(false);
            this.panelSegments.ResumeLayout(false);
            this.panelSegments.PerformLayout();
            this.panelTopLeft.ResumeLayout(false);
            this.ResumeLayout(false);
      }

      #endregion

      private System.Windows.Forms.Panel panelTopContainer;
      private System.Windows.Forms.Panel panelChart;
      private Steema.TeeChart.TChart irrSecTChart;
      private System.Windows.Forms.StatusBar statusBarMessages;
      private System.Windows.Forms.StatusBarPanel statusBarPanelStatus;
      private System.Windows.Forms.StatusBarPanel statusBarPanelMessages;
      private System.Windows.Forms.Splitter splitterMid;
      private System.Windows.Forms.Panel panelTop;
      private System.Windows.Forms.Splitter splitterTopVertical;
      private System.Windows.Forms.Panel panelTopRight;
      private IrregularSectionOverbankControl irregularSectionOverbankControl;
      private System.Windows.Forms.Panel panelSegments;
      private System.Windows.Forms.Panel panelTopLeft;
      private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlGeometry;
      private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControl;

   }
}
