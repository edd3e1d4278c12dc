/*
 * Lets the user edit an irregular cross-section in two grids and plots it on a chart: one grid
 * holds station and elevation points, the other holds segments with a starting station, an ending
 * station and a roughness. The constructor builds the controls, binds each grid to a collection
 * field definition from the form model, wires the handlers, sets text and icons, and draws the
 * chart once. An item change in either grid goes through one handler. That handler clears the
 * status bar, runs the intersection check and then the roughness check (either may write an error
 * message), and redraws the chart. Toolbar buttons add a row or remove the grid's current row, and
 * closing the form calls HandleLeave on both grids.
 */
using Syrofen.FlowMaster.Domain;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Pipes;
using Syrofen.FlowMaster.Images;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using Syrofen.Framework.Windows.Forms.Grid.Components;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Editor for the section geometry and segment roughness of an irregular section.
	/// </summary>
	public class IrregularCollectionEditorForm : FlowMasterForm
	{
		private GroupBox groupBoxSections;
		private GroupBox groupBoxSegments;
		private CollectionFieldDefinitionControl collectionFieldDefinitionControlSections;
		private GroupBox groupBoxChart;
		private CollectionFieldDefinitionControl collectionFieldDefinitionControlSegments;
		private TChart tChartIrregularSection;
		/// <summary>
		/// Replaced by a new Line series on every DrawGraph call, after all series created here are
		/// removed from the chart.
		/// </summary>
		private Line linePlot;
		private StatusBar statusBar;
		private StatusBarPanel statusBarPanel;
		private ToolStrip xpToolBarSections;
		private ToolStripButton barItemAddSection;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton barItemDeleteSection;
		private ToolStrip xpToolBarSegments;
		private ToolStripButton barItemAddSegment;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton barItemDeleteSegment;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Holds the friction method as an int; -1 means it has not yet been read from the element.
		/// See SelectedFrictionMethod.
		/// </summary>
		private int m_selectedFrictionMethod = -1;

		#region Construction

		/// <summary>
		/// Contstructor
		/// </summary>
		public IrregularCollectionEditorForm(IrregularCollectionEditorFormModel aformModel)
			: base(aformModel, null)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Initialize3rdPartyComponents();
			
			// DrawGraph reads the grids' table models and field definitions, so the bindings are
			// set before it runs. It is called last to show the data the form opens with.
			InitializeBindings();
			InitializeEvents();
			InitializeText();
			InitializeIcons();
            DrawGraph();
		}

		#endregion

		#region SyrofenForm
		protected void InitializeEvents()
		{
			//Wireup event handlers here.
			collectionFieldDefinitionControlSections.FlexGridControl.ItemsChanged += FlexGridControl_ItemsChanged;
			// Both grids share one handler, so an edit in either grid reruns both checks and
			// redraws the whole chart.
			collectionFieldDefinitionControlSegments.FlexGridControl.ItemsChanged += FlexGridControl_ItemsChanged;

			barItemAddSection.Click += barItemAddSection_Click;
			barItemDeleteSection.Click += barItemDeleteSection_Click;
			barItemAddSegment.Click += barItemAddSegment_Click;
			barItemDeleteSegment.Click += barItemDeleteSegment_Click;
		}
		
		/// <summary>
		/// Removes exactly the handlers InitializeEvents adds, then lets the base class unwire its
		/// own. Dispose calls this when disposing is true.
		/// </summary>
		protected override void DisposeEvents()
		{
			// unwire your event handlers here
			collectionFieldDefinitionControlSections.FlexGridControl.ItemsChanged -= FlexGridControl_ItemsChanged;
			collectionFieldDefinitionControlSegments.FlexGridControl.ItemsChanged -= FlexGridControl_ItemsChanged;

			barItemAddSection.Click -= barItemAddSection_Click;
			barItemDeleteSection.Click -= barItemDeleteSection_Click;
			barItemAddSegment.Click -= barItemAddSegment_Click;
			barItemDeleteSegment.Click -= barItemDeleteSegment_Click;

			base.DisposeEvents();
		}

		protected void InitializeBindings()
		{
			// Later code asks the sections model for Station and Elevation fields and the segments
			// model for StartingStation, EndingStation and Roughness by name, so these definitions
			// must supply those names.
			collectionFieldDefinitionControlSections.CollectionDomainFieldDefinition = IrregularCollectionEditorFormModel.SectionsCollectionFieldDefinition;
			collectionFieldDefinitionControlSegments.CollectionDomainFieldDefinition = IrregularCollectionEditorFormModel.SegmentsCollectionFieldDefinition;
		}

		/// <summary>
		/// Sets the text for present information.  This should always be overwritten.
		/// </summary>
		protected override void InitializeVisually()
		{
			base.InitializeVisually();

			// Replaces the designer's placeholder title with the localized one.
			this.Text = TextManager.Current["IrregularCollectionEditorForm"];
		}

		#endregion

		#region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
				if (components != null) 
				{
					components.Dispose();
				}
				// Unwires the grid and toolbar handlers before the base class disposes.
				DisposeEvents();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IrregularCollectionEditorForm));
			this.tChartIrregularSection = new Steema.TeeChart.TChart();
			this.linePlot = new Steema.TeeChart.Styles.Line();
			this.groupBoxSections = new System.Windows.Forms.GroupBox();
			this.collectionFieldDefinitionControlSections = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.groupBoxSegments = new System.Windows.Forms.GroupBox();
			this.collectionFieldDefinitionControlSegments = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.groupBoxChart = new System.Windows.Forms.GroupBox();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanel = new System.Windows.Forms.StatusBarPanel();
			this.xpToolBarSections = new System.Windows.Forms.ToolStrip();
			this.xpToolBarSegments = new System.Windows.Forms.ToolStrip();
			this.barItemAddSection = new System.Windows.Forms.ToolStripButton();
			this.barItemDeleteSection = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.barItemAddSegment = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.barItemDeleteSegment = new System.Windows.Forms.ToolStripButton();
			this.groupBoxSections.SuspendLayout();
			this.groupBoxSegments.SuspendLayout();
			this.groupBoxChart.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel)).BeginInit();
			this.xpToolBarSections.SuspendLayout();
			this.xpToolBarSegments.SuspendLayout();
			this.SuspendLayout();
			// 
			// tChartIrregularSection
			// 
			this.tChartIrregularSection.Aspect.View3D = false;
			this.tChartIrregularSection.Aspect.ZOffset = 0D;
			this.tChartIrregularSection.Aspect.Zoom = 5;
			this.tChartIrregularSection.Aspect.ZoomFloat = 5D;
			this.tChartIrregularSection.Aspect.ZoomText = false;
			// 
			// 
			// 
			this.tChartIrregularSection.Axes.Bottom.Automatic = false;
			this.tChartIrregularSection.Axes.Bottom.AutomaticMaximum = false;
			this.tChartIrregularSection.Axes.Bottom.AutomaticMinimum = false;
			this.tChartIrregularSection.Axes.Bottom.AxisPen.Visible = false;
			// 
			// 
			// 
			this.tChartIrregularSection.Axes.Bottom.Grid.Centered = true;
			this.tChartIrregularSection.Axes.Bottom.Grid.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
			this.tChartIrregularSection.Axes.Bottom.Labels.ValueFormat = "0+00";
			this.tChartIrregularSection.Axes.Bottom.LogarithmicBase = 0D;
			this.tChartIrregularSection.Axes.Bottom.Maximum = 24D;
			this.tChartIrregularSection.Axes.Bottom.MaximumOffset = 4;
			this.tChartIrregularSection.Axes.Bottom.Minimum = 0D;
			this.tChartIrregularSection.Axes.Bottom.MinimumOffset = 4;
			this.tChartIrregularSection.Axes.Bottom.PositionUnits = Steema.TeeChart.PositionUnits.Value;
			this.tChartIrregularSection.Axes.Bottom.Ticks.Length = 0;
			// 
			// 
			// 
			this.tChartIrregularSection.Axes.Bottom.Title.Caption = "Station";
			this.tChartIrregularSection.Axes.Bottom.Title.Lines = new string[] {
        "Station"};
			// 
			// 
			// 
			this.tChartIrregularSection.Axes.Left.Automatic = false;
			this.tChartIrregularSection.Axes.Left.AutomaticMaximum = false;
			this.tChartIrregularSection.Axes.Left.AutomaticMinimum = false;
			this.tChartIrregularSection.Axes.Left.AxisPen.Visible = false;
			// 
			// 
			// 
			this.tChartIrregularSection.Axes.Left.Grid.Centered = true;
			this.tChartIrregularSection.Axes.Left.Labels.ValueFormat = "0.00";
			this.tChartIrregularSection.Axes.Left.LogarithmicBase = 0D;
			this.tChartIrregularSection.Axes.Left.Maximum = 571D;
			this.tChartIrregularSection.Axes.Left.MaximumOffset = 4;
			this.tChartIrregularSection.Axes.Left.Minimum = 25D;
			this.tChartIrregularSection.Axes.Left.MinimumOffset = 4;
			this.tChartIrregularSection.Axes.Left.Ticks.Length = 0;
			// 
			// 
			// 
			this.tChartIrregularSection.Axes.Left.Title.Caption = "Elevation";
			this.tChartIrregularSection.Axes.Left.Title.Lines = new string[] {
        "Elevation"};
			this.tChartIrregularSection.Axes.Top.Visible = false;
			this.tChartIrregularSection.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.tChartIrregularSection.Cursor = System.Windows.Forms.Cursors.Default;
			// 
			// 
			// 
			this.tChartIrregularSection.Header.Lines = new string[0];
			this.tChartIrregularSection.Legend.Visible = false;
			this.tChartIrregularSection.Location = new System.Drawing.Point(8, 16);
			this.tChartIrregularSection.Name = "tChartIrregularSection";
			// 
			// 
			// 
			this.tChartIrregularSection.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
			this.tChartIrregularSection.Panel.Bevel.Width = 0;
			this.tChartIrregularSection.Panel.BevelWidth = 0;
			this.tChartIrregularSection.Panel.Brush.Color = System.Drawing.SystemColors.ControlLightLight;
			this.tChartIrregularSection.Series.Add(this.linePlot);
			this.helpProviderSyrofenForm.SetShowHelp(this.tChartIrregularSection, false);
			this.tChartIrregularSection.Size = new System.Drawing.Size(560, 264);
			this.tChartIrregularSection.TabIndex = 7;
			// 
			// linePlot
			// 
			this.linePlot.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(102)))), ((int)(((byte)(163)))));
			this.linePlot.ClickableLine = false;
			this.linePlot.Color = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(102)))), ((int)(((byte)(163)))));
			this.linePlot.ColorEach = false;
			this.linePlot.ColorEachLine = false;
			this.linePlot.LinePen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(61)))), ((int)(((byte)(98)))));
			this.linePlot.LinePen.Width = 2;
			// 
			// 
			// 
			this.linePlot.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
			this.linePlot.Marks.Callout.ArrowHeadSize = 8;
			this.linePlot.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
			this.linePlot.Marks.Callout.Distance = 0;
			this.linePlot.Marks.Callout.Draw3D = false;
			this.linePlot.Marks.Callout.Length = 10;
			this.linePlot.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
			this.linePlot.Marks.Callout.Visible = false;
			this.linePlot.Pointer.Brush.Color = System.Drawing.Color.Red;
			this.linePlot.Pointer.Dark3D = false;
			this.linePlot.Pointer.Draw3D = false;
			this.linePlot.Pointer.HorizSize = 3;
			this.linePlot.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Circle;
			this.linePlot.Pointer.VertSize = 3;
			this.linePlot.Pointer.Visible = true;
			this.linePlot.Title = "linePlot";
			// 
			// 
			// 
			this.linePlot.XValues.DataMember = "X";
			this.linePlot.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
			// 
			// 
			// 
			this.linePlot.YValues.DataMember = "Y";
			// 
			// groupBoxSections
			// 
			this.groupBoxSections.Controls.Add(this.collectionFieldDefinitionControlSections);
			this.groupBoxSections.Controls.Add(this.xpToolBarSections);
			this.groupBoxSections.Location = new System.Drawing.Point(8, 8);
			this.groupBoxSections.Name = "groupBoxSections";
			this.groupBoxSections.Size = new System.Drawing.Size(256, 224);
			this.groupBoxSections.TabIndex = 0;
			this.groupBoxSections.TabStop = false;
			this.groupBoxSections.Text = "Section Geometry";
			// 
			// collectionFieldDefinitionControlSections
			// 
			this.collectionFieldDefinitionControlSections.CollectionDomainFieldDefinition = null;
			this.collectionFieldDefinitionControlSections.Dock = System.Windows.Forms.DockStyle.Fill;
			this.collectionFieldDefinitionControlSections.Location = new System.Drawing.Point(3, 41);
			this.collectionFieldDefinitionControlSections.Name = "collectionFieldDefinitionControlSections";
			this.collectionFieldDefinitionControlSections.NoCollectionDisplayText = "<No Collection>";
			this.collectionFieldDefinitionControlSections.Size = new System.Drawing.Size(250, 180);
			this.collectionFieldDefinitionControlSections.TabIndex = 0;
			// 
			// groupBoxSegments
			// 
			this.groupBoxSegments.Controls.Add(this.collectionFieldDefinitionControlSegments);
			this.groupBoxSegments.Controls.Add(this.xpToolBarSegments);
			this.groupBoxSegments.Location = new System.Drawing.Point(272, 8);
			this.groupBoxSegments.Name = "groupBoxSegments";
			this.groupBoxSegments.Size = new System.Drawing.Size(312, 224);
			this.groupBoxSegments.TabIndex = 0;
			this.groupBoxSegments.TabStop = false;
			this.groupBoxSegments.Text = "Segment Roughness";
			// 
			// collectionFieldDefinitionControlSegments
			// 
			this.collectionFieldDefinitionControlSegments.CollectionDomainFieldDefinition = null;
			this.collectionFieldDefinitionControlSegments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.collectionFieldDefinitionControlSegments.Location = new System.Drawing.Point(3, 41);
			this.collectionFieldDefinitionControlSegments.Name = "collectionFieldDefinitionControlSegments";
			this.collectionFieldDefinitionControlSegments.NoCollectionDisplayText = "<No Collection>";
			this.collectionFieldDefinitionControlSegments.Size = new System.Drawing.Size(306, 180);
			this.collectionFieldDefinitionControlSegments.TabIndex = 0;
			// 
			// groupBoxChart
			// 
			this.groupBoxChart.Controls.Add(this.tChartIrregularSection);
			this.groupBoxChart.Location = new System.Drawing.Point(8, 240);
			this.groupBoxChart.Name = "groupBoxChart";
			this.groupBoxChart.Size = new System.Drawing.Size(576, 288);
			this.groupBoxChart.TabIndex = 1;
			this.groupBoxChart.TabStop = false;
			this.groupBoxChart.Text = "Chart";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 536);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanel});
			this.statusBar.Size = new System.Drawing.Size(592, 16);
			this.statusBar.SizingGrip = false;
			this.statusBar.ShowPanels = true;
			this.statusBar.TabIndex = 2;
			// 
			// statusBarPanel
			// 
			this.statusBarPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusBarPanel.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.statusBarPanel.Name = "statusBarPanel";
			this.statusBarPanel.Width = 10;
			// 
			// xpToolBarSections
			// 
			this.xpToolBarSections.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.xpToolBarSections.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.barItemAddSection,
            this.toolStripSeparator1,
            this.barItemDeleteSection});
			this.xpToolBarSections.Location = new System.Drawing.Point(3, 16);
			this.xpToolBarSections.Name = "xpToolBarSections";
			this.xpToolBarSections.Size = new System.Drawing.Size(250, 25);
			this.xpToolBarSections.TabIndex = 1;
			// 
			// xpToolBarSegments
			// 
			this.xpToolBarSegments.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.xpToolBarSegments.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.barItemAddSegment,
            this.toolStripSeparator2,
            this.barItemDeleteSegment});
			this.xpToolBarSegments.Location = new System.Drawing.Point(3, 16);
			this.xpToolBarSegments.Name = "xpToolBarSegments";
			this.xpToolBarSegments.Size = new System.Drawing.Size(306, 25);
			this.xpToolBarSegments.TabIndex = 1;
			// 
			// barItemAddSection
			// 
			this.barItemAddSection.Image = ((System.Drawing.Image)(resources.GetObject("barItemAddSection.Image")));
			this.barItemAddSection.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.barItemAddSection.Name = "barItemAddSection";
			this.barItemAddSection.Size = new System.Drawing.Size(64, 22);
			this.barItemAddSection.Text = "[Insert]";
			// 
			// barItemDeleteSection
			// 
			this.barItemDeleteSection.Image = ((System.Drawing.Image)(resources.GetObject("barItemDeleteSection.Image")));
			this.barItemDeleteSection.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.barItemDeleteSection.Name = "barItemDeleteSection";
			this.barItemDeleteSection.Size = new System.Drawing.Size(68, 22);
			this.barItemDeleteSection.Text = "[Delete]";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// barItemAddSegment
			// 
			this.barItemAddSegment.Image = ((System.Drawing.Image)(resources.GetObject("barItemAddSegment.Image")));
			this.barItemAddSegment.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.barItemAddSegment.Name = "barItemAddSegment";
			this.barItemAddSegment.Size = new System.Drawing.Size(64, 22);
			this.barItemAddSegment.Text = "[Insert]";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// barItemDeleteSegment
			// 
			this.barItemDeleteSegment.Image = ((System.Drawing.Image)(resources.GetObject("barItemDeleteSegment.Image")));
			this.barItemDeleteSegment.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.barItemDeleteSegment.Name = "barItemDeleteSegment";
			this.barItemDeleteSegment.Size = new System.Drawing.Size(68, 22);
			this.barItemDeleteSegment.Text = "[Delete]";
			// 
			// IrregularCollectionEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 552);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.groupBoxChart);
			this.Controls.Add(this.groupBoxSections);
			this.Controls.Add(this.groupBoxSegments);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IrregularCollectionEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.ShowInTaskbar = false;
			this.Text = "IrregularCollectionEditorForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.IrregularCollectionEditorForm_Closing);
			this.groupBoxSections.ResumeLayout(false);
			this.groupBoxSections.PerformLayout();
			this.groupBoxSegments.ResumeLayout(false);
			this.groupBoxSegments.PerformLayout();
			this.groupBoxChart.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel)).EndInit();
			this.xpToolBarSections.ResumeLayout(false);
			this.xpToolBarSections.PerformLayout();
			this.xpToolBarSegments.ResumeLayout(false);
			this.xpToolBarSegments.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		#region Methods

        private void Initialize3rdPartyComponents()
        {
            groupBoxSections.SuspendLayout();
            groupBoxSegments.SuspendLayout();
            groupBoxChart.SuspendLayout();
            ((ISupportInitialize)(statusBarPanel)).BeginInit();
            SuspendLayout();

            groupBoxSections.ResumeLayout(false);
            groupBoxSegments.ResumeLayout(false);
            groupBoxChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(statusBarPanel)).EndInit();
            ResumeLayout(false);
        }

		private void InitializeIcons()
		{
			// Both toolbars use the shared toolbar image list and the same two indices, so their
			// add and delete buttons look alike.
			xpToolBarSections.ImageList = ToolbarMenuImages.Images;
			barItemAddSection.ImageIndex = 29;
			barItemDeleteSection.ImageIndex = 30;

			xpToolBarSegments.ImageList = ToolbarMenuImages.Images;
			barItemAddSegment.ImageIndex = 29;
			barItemDeleteSegment.ImageIndex = 30;
		}

		private void InitializeText()
		{
			//Pull from resource file and set buttons on context menu's text value here
			barItemAddSection.Text = TextManager.Current["AddSection"];
			// The same localized string serves as both button text and tooltip.
			barItemAddSection.ToolTipText = TextManager.Current["AddSection"];
			barItemDeleteSection.Text = TextManager.Current["DeleteSection"];
			barItemDeleteSection.ToolTipText = TextManager.Current["DeleteSection"];
			barItemAddSegment.Text = TextManager.Current["AddSegment"];
			barItemAddSegment.ToolTipText = TextManager.Current["AddSegment"];
			barItemDeleteSegment.Text = TextManager.Current["DeleteSegment"];
			barItemDeleteSegment.ToolTipText = TextManager.Current["DeleteSegment"];
		}

		/// <summary>
		/// Catch the data changed event and check the data table for any problems with the data in order to draw the graph corretly
		/// </summary>
		/// <param name="aobject"></param>
		/// <param name="e"></param>
		private void FlexGridControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			// Both grids are refreshed, whichever one raised the change.
			collectionFieldDefinitionControlSections.FlexGridControl.Refresh();
			collectionFieldDefinitionControlSegments.FlexGridControl.Refresh();

			// The checks run before drawing. Any earlier error is cleared first, so only problems
			// in the current data are shown.
			statusBarPanel.Text = string.Empty;
			statusBarPanel.Icon = null;
			// The intersection check runs before the roughness check. When both fail, the
			// roughness text replaces the intersection text in the same panel, and the error icon
			// stays.
			CheckForLineIntersection();
			CheckSegmentDefinition();
			// Drawing follows the checks and runs even when they have reported an error.
			DrawGraph();
		}

		/// <summary>
		/// Draw the points data onto the graph
		/// </summary>
		private void DrawGraph()
		{
           // Casts each grid's table model to its editor model type; a grid bound to another model
           // type makes the cast throw.
           IrregularSectionsCollectionEditorModel aemIsColl
				= (IrregularSectionsCollectionEditorModel)collectionFieldDefinitionControlSections.FlexGridControl.TableModel;
			IrregularSegmentsCollectionEditorModel aemIsSegmentsColl
				= (IrregularSegmentsCollectionEditorModel)collectionFieldDefinitionControlSegments.FlexGridControl.TableModel;

			StationFormatter formatter = (StationFormatter)aemIsColl.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StationFormatter)];

			// Builds the station axis label format from the formatter's decimal places. With
			// Places = 2 the loop gives "0+##"; with 0 it stays "0+".
			string sFormat = "0+";
			for (int i = 0; i < formatter.Places; i++)
			{
				sFormat += "#";
			}

			tChartIrregularSection.Axes.Bottom.Labels.ValueFormat = sFormat;

			// Get all the X,Y data now along with start and end stations.
            UnitizedDomainFieldDefinition dfStationColl = (UnitizedDomainFieldDefinition)aemIsColl.FieldDefinitionNamed("Station");
            UnitizedDomainFieldDefinition dfElevationColl = (UnitizedDomainFieldDefinition)aemIsColl.FieldDefinitionNamed("Elevation");
            StartingStationFieldDefinition dfStationStart = (StartingStationFieldDefinition)aemIsSegmentsColl.FieldDefinitionNamed("StartingStation");
            EndingStationFieldDefinition dfStationEnd = (EndingStationFieldDefinition)aemIsSegmentsColl.FieldDefinitionNamed("EndingStation");

			// Create an empty series x,y holder for the section collection and an empty station match array
			double[] dbllXValues = new double[aemIsColl.Count];
			double[] dbllYValues = new double[aemIsColl.Count];
			int[] intlXStart = new int[aemIsSegmentsColl.Count];
			int[] intlXEnd = new int[aemIsSegmentsColl.Count];

			for (int i = 0; i < aemIsColl.Count; i++)
			{
				// Stations are held as formatted strings, so each is parsed back to a number in
				// the formatter's display unit. Elevations convert directly.
				dbllXValues[i] = formatter.DoubleUnitFromString(formatter.DisplayUnit, (string)dfStationColl.GetValueAt(i));
				dbllYValues[i] = Convert.ToDouble(dfElevationColl.GetValueAt(i));
			}

			// Get all the discontinue points now.
			for (int j = 0; j < aemIsSegmentsColl.Count; j++)
			{
				// Segment starting and ending stations are read as ints and later compared with
				// point row indices, not with station values. For example, a segment with 0 and 3
				// marks points 0 and 3.
				intlXStart[j] = dfStationStart.GetUnformattedValueAt(j);
				intlXEnd[j] = dfStationEnd.GetUnformattedValueAt(j);
			}

			// Clears every series, including the one built by the designer, so series do not pile
			// up across redraws.
			tChartIrregularSection.Series.RemoveAllSeries();

			linePlot = new Line(tChartIrregularSection.Chart);
			linePlot.LinePen.Width = 2;
			// The line is green when at least one segment exists and red when there are none.
			linePlot.Color = intlXStart.Length > 0 ? Color.Green : Color.Red;
			linePlot.Add(dbllXValues, dbllYValues);


			// A separate point series holds only the points whose row index is the start or end of
			// some segment, drawn as green circles over the line.
			Points pointSeries = new Points();
			tChartIrregularSection.Series.Add(pointSeries);

			pointSeries.Pointer.Style = PointerStyles.Circle;
			pointSeries.Pointer.Color = Color.Green;
			pointSeries.Pointer.HorizSize = 3;
			pointSeries.Pointer.VertSize = 3;

			for (int i = 0; i < dbllXValues.Length; i++)
			{
				if (IsStationMatchExactly(i, intlXStart, intlXEnd))
					pointSeries.Add(dbllXValues[i], dbllYValues[i]);
			}

			// Both axes fit the line's data range with 0.25 of padding on each side. For example,
			// elevations from 10 to 20 give a left axis of 9.75 to 20.25.
			tChartIrregularSection.Axes.Left.SetMinMax(linePlot.MinYValue() - 0.25, linePlot.MaxYValue() + 0.25);
			tChartIrregularSection.Axes.Bottom.SetMinMax(linePlot.MinXValue() - 0.25, linePlot.MaxXValue() + 0.25);
		}

		/// <summary>
		/// Return true if the station match exactly one of the start or end station.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="aStartStations"></param>
		/// <param name="aEndStations"></param>
		/// <returns></returns>
		private bool IsStationMatchExactly(int index, int[] aStartStations, int[] aEndStations)
		{
			// Walks the starts and ends in step; DrawGraph sizes both arrays from the same segment
			// count. Returns on the first match, and returns false when there are no segments.
			for (int k = 0; k < aStartStations.Length; k++)
			{
				if (index == aStartStations[k] || index == aEndStations[k])
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Check the segment data to ensure that no roughness of zero or less is applied
		/// </summary>
		private void CheckSegmentDefinition()
		{
			// Fetches all roughness values as a dictionary, then reads them by integer keys 0 to
			// Count - 1 and casts each to double.
			UnitizedDomainFieldDefinition dfRoughnessSegments = (UnitizedDomainFieldDefinition)((IrregularSegmentsCollectionEditorModel)this.collectionFieldDefinitionControlSegments.FlexGridControl.TableModel).FieldDefinitionNamed("Roughness");
			IDictionary ssSegments = dfRoughnessSegments.GetValues();
			
			for (int i = 0; i < ssSegments.Count; i++)
			{
				// Only the first roughness of zero or less is reported; the loop stops there.
				if ((double)ssSegments[i] <= 0)
				{
					// Roughness is given as a height for the White-Colebrook and Chen pipe-flow
					// methods, so those methods get a different message. This message goes to
					// statusBarPanel.Text, like the intersection message.
					statusBarPanel.Text = SelectedFrictionMethod == SelectedFrictionMethod.WhiteColebrook || SelectedFrictionMethod == SelectedFrictionMethod.ChenPipeFlow ? TextManager.Current["fmRoughnessHeightMustBeGreaterThanZero"] : TextManager.Current["fmRoughnessMustBeGreaterThanZero"];
					statusBarPanel.Alignment = HorizontalAlignment.Left;
					statusBarPanel.Icon = (Icon)GraphicResourceManager.Current["error"];
					break;
				}
			}
		}

		/// <summary>
		/// Check for intersection of line segment.
		/// </summary>
		private void CheckForLineIntersection()
		{
			IrregularSectionsCollectionEditorModel aemIsColl
				= (IrregularSectionsCollectionEditorModel)collectionFieldDefinitionControlSections.FlexGridControl.TableModel;

			StationFormatter formatter = (StationFormatter)aemIsColl.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StationFormatter)];

            UnitizedDomainFieldDefinition dfStationColl = (UnitizedDomainFieldDefinition)((IrregularSectionsCollectionEditorModel)collectionFieldDefinitionControlSections.FlexGridControl.TableModel).FieldDefinitionNamed("Station");
            UnitizedDomainFieldDefinition dfElevationColl = (UnitizedDomainFieldDefinition)((IrregularSectionsCollectionEditorModel)collectionFieldDefinitionControlSections.FlexGridControl.TableModel).FieldDefinitionNamed("Elevation");

			int count = aemIsColl.Count;
			// Each pair of neighbouring points i and i+1 forms a segment, which is tested against
			// every later segment j, j+1. With fewer than three points nothing is tested; with n
			// points, (n-1)(n-2)/2 pairs are tested, so 5 points give 6 pairs.
			for (int i = 0; i < count - 1; i++)
			{
				double elev1 = Convert.ToDouble(dfElevationColl.GetValueAt(i));
				double station1 = formatter.DoubleUnitFromString(formatter.DisplayUnit, (string)dfStationColl.GetValueAt(i));
				double elev2 = Convert.ToDouble(dfElevationColl.GetValueAt(i + 1));
				double station2 = formatter.DoubleUnitFromString(formatter.DisplayUnit, (string)dfStationColl.GetValueAt(i + 1));
				double intersecx = 0;
				double intersecy = 0;
				for (int j = i + 1; j < count - 1; j++)
				{
					double elev3 = Convert.ToDouble(dfElevationColl.GetValueAt(j));
					double station3 = formatter.DoubleUnitFromString(formatter.DisplayUnit, (string)dfStationColl.GetValueAt(j));
					double elev4 = Convert.ToDouble(dfElevationColl.GetValueAt(j + 1));
					double station4 = formatter.DoubleUnitFromString(formatter.DisplayUnit, (string)dfStationColl.GetValueAt(j + 1));
					// CrossingLines returns whether the two segments cross and passes the crossing
					// point back through the out parameters.
					bool flag = Graphics3D.CrossingLines(station1, elev1,
					station2, elev2, station3, elev3, station4, elev4, out intersecx, out intersecy);
					// Skips pairs that share an endpoint station. station2 == station3 always
					// holds for neighbouring segments, which share point i+1. station1 == station4
					// covers a later segment that ends where the earlier one began.
					if (flag && (station2 != station3) && (station1 != station4))
					{
						intersecx = Math.Round(intersecx, 2);
						intersecy = Math.Round(intersecy, 2);
						// Only the rounded station is shown. The loops do not stop on a hit, so
						// the last crossing found is the one left in the panel.
						statusBarPanel.Text = TextManager.Current["fmTwoLinesIntersectAtStation"] + " " + intersecx.ToString();
						statusBarPanel.Icon = (Icon)GraphicResourceManager.Current["error"];
					}
				}
			}
		}

		#endregion

		#region Events

		private void IrregularCollectionEditorForm_Closing(object sender, CancelEventArgs e)
		{
			this.collectionFieldDefinitionControlSections.HandleLeave();
			this.collectionFieldDefinitionControlSegments.HandleLeave();
		}

		void barItemAddSection_Click(object sender, EventArgs e)
		{
			collectionFieldDefinitionControlSections.AddNew();
		}

		void barItemDeleteSection_Click(object sender, EventArgs e)
		{
			// Deletes only the grid's current row, whose position is wrapped in a one-item list
			// for RemoveIndices.
			int currentPosition = this.collectionFieldDefinitionControlSections.FlexGridControl.TableModel.Position;
			IList indices = new ArrayList();
			indices.Add(currentPosition);
			collectionFieldDefinitionControlSections.RemoveIndices(indices);
		}

		void barItemAddSegment_Click(object sender, EventArgs e)
		{
			collectionFieldDefinitionControlSegments.AddNew();
		}

		void barItemDeleteSegment_Click(object sender, EventArgs e)
		{
			int currentPosition = this.collectionFieldDefinitionControlSegments.FlexGridControl.TableModel.Position;
			IList indices = new ArrayList();
			indices.Add(currentPosition);
			collectionFieldDefinitionControlSegments.RemoveIndices(indices);
		}

		#endregion

		#region Properties

		private IrregularElementEditorModel IrregularElementEditorModel
		{
			get
			{
				// Reaches the element editor model through the form model. That model must be an
				// IrregularElementEditorModel for the cast to succeed.
				return (IrregularElementEditorModel)((FlowMasterFormModel)FormModel).ElementEditorModel;
			}
		}

		private IrregularCollectionEditorFormModel IrregularCollectionEditorFormModel
		{
			get
			{
				return (IrregularCollectionEditorFormModel)FormModel;
			}
		}

		private SelectedFrictionMethod SelectedFrictionMethod
		{
			get
			{
				// Reads the friction method from the current element on first access only; later
				// reads return the cached value for the life of the form.
				if (m_selectedFrictionMethod < 0)
				{
					m_selectedFrictionMethod = (int)IrregularElementEditorModel.CurrentElement.SelectedFrictionMethod;
				}

				return (SelectedFrictionMethod)m_selectedFrictionMethod;
			}
		}

		#endregion

    }
}
