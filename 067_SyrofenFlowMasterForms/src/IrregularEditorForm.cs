/*
 * Edits an irregular channel cross section through two grids, one for section points (station and
 * elevation) and one for roughness segments, plus a chart of the profile. The constructor casts
 * the two supplied table models to their concrete types, binds them to the grids, labels the
 * roughness column by friction method and draws the chart. InitializeEvents and DisposeEvents add
 * and remove the matching handlers. Grid edits, model change events and format changes all lead to
 * DrawGraph, which rebuilds the chart series from the models. OK runs a chain of geometry and
 * roughness checks, shows the first failure in the status bar and keeps the dialog open, and
 * closing commits both table models.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Syrofen.FlowMaster.Domain;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Hydraulics;
using Syrofen.Framework.Adapting;
using Syrofen.FlowMaster.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.FlowMaster.Adapting;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Adapting.Channels;
using Syrofen.Framework.Support;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Drawing;
using Syrofen.FlowMaster.Images;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Editor dialog for irregular channel cross sections.
	/// </summary>
	public class IrregularEditorForm : SyrofenForm
	{
		/// <summary>
		/// Id of the element being edited, captured once in the constructor; HandleElementsChanged
		/// compares change notifications against it.
		/// </summary>
		private int					m_ElementID;

		/// <summary>
		/// Help file wrapper built from the form model's help file; OpenHelp shows it.
		/// </summary>
		private HtmlHelp							aHelpDocument;

		private System.Windows.Forms.Button buttonOK;
		private FlexGridControl flexGridControlSectionDefinitions;
		private FlexGridControl flexGridControlSegmentDefinitions;

		/// <summary>
		/// Concrete table models cast from the constructor's interface arguments. They feed both
		/// the grids and DrawGraph, and they are committed when the form closes.
		/// </summary>
		private IrregularChannelEditorSectionDefinitionModel m_SectionDefinitionTableModel;
		private IrregularChannelEditorSegmentDefinitionModel m_SegmentDefinitionTableModel;

		/// <summary>
		/// This Irregular Dialog box presents to the user the ability to enter/edit
		/// IrregularChannel Sections and Segments for irregular channel cross sections.  It
		/// also displays a diagram of the currently defined channel.
		/// </summary>
		private Steema.TeeChart.TChart irrSecTChart;
		/// <summary>
		/// Replaced by a new series on every DrawGraph call, so the designer settings for this line
		/// only last until the first draw.
		/// </summary>
		private Steema.TeeChart.Styles.Line line1;

		/// <summary>
		/// The "Cancel" button 
		/// </summary>
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private Button buttonHelp;

		/// <summary>
		/// Worksheet element model; supplies the friction method, the label, the element id and the
		/// change and format events this form listens to.
		/// </summary>
		private FlowMasterElementEditorModel m_worksheetElementEditorModel;
		private ToolStrip xpToolBarSections;
		private ToolStrip xpToolBarSegments;

		private ToolStripButton barItemAddSection;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton barItemDeleteSection;
		private ToolStripButton barItemAddSegment;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton barItemDeleteSegment;
		private StatusStrip statusBarAdvIrregularEditor;
		private ToolStripStatusLabel statusBarAdvPanelIrregularEditor;
		/// <summary>
		/// One menu shared by both grids; Grid_MouseDown rebuilds its items on each right-click for
		/// whichever grid has focus.
		/// </summary>
		private ContextMenu m_ContextMenu;
		/// <summary>
		/// These items are created once and re-added each time m_ContextMenu is rebuilt, so their
		/// Click handlers are wired only once, in InitializeEvents.
		/// </summary>
		private MenuItem m_CutMenuItem = new MenuItem("Cut");
		private MenuItem m_CopyMenuItem = new MenuItem("Copy");
		private MenuItem m_PasteMenuItem = new MenuItem("Paste");
		private MenuItem m_SeparatorMenuItem = new MenuItem("-");


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructon/Destruction
		/// <summary>
		/// Order matters: the controls must exist before the table models are bound to the grids,
		/// and DrawGraph runs last because it reads both models. The casts throw
		/// InvalidCastException if other table model types are passed. Column 2 of the segment grid
		/// is relabelled to match the element's friction method.
		/// </summary>
		public IrregularEditorForm(FlowMasterElementEditorModel aModel, ITableEditorModel aSectionTableModel, ITableEditorModel aSegmentTableModel, Syrofen.Framework.Application.SyrofenFormModel amodel)
			: base(amodel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// WinForms specific code
			InitializeIcons();

			// Set the model and assign the ID(from Open Irregular dialog)
			m_worksheetElementEditorModel = aModel;
			m_ElementID = m_worksheetElementEditorModel.ElementId;

			aHelpDocument = new HtmlHelp(this.FormModel.HelpFile);

			// hook up the tables
			m_SectionDefinitionTableModel = (IrregularChannelEditorSectionDefinitionModel)aSectionTableModel;

			m_SegmentDefinitionTableModel = (IrregularChannelEditorSegmentDefinitionModel)aSegmentTableModel;
			// The segment model gets its own library selector before it is bound to its grid.
			m_SegmentDefinitionTableModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();

			flexGridControlSectionDefinitions.TableModel = m_SectionDefinitionTableModel;
			flexGridControlSegmentDefinitions.TableModel = m_SegmentDefinitionTableModel;

			// These model events refresh the segment grid and redraw the chart when section or
			// segment definitions change.
			m_SegmentDefinitionTableModel.SegmentDefinitionChanged += new SegmentDefinitionChangedHandler(this.SegmentDefinitionTableModel_SegmentDefinitionChanged);
			m_SectionDefinitionTableModel.SectionDefinitionChanged += new SectionDefinitionChangedHandler(m_SectionDefinitionTableModel_SectionDefinitionChanged);

			//segment label
			if (aModel.CurrentElement.SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite || aModel.CurrentElement.SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
				((ColumnDefinition)flexGridControlSegmentDefinitions.TableModel.ColumnDefinitions[2]).Label = TextManager.Current["fmRoughnessHeight"];
			else if (aModel.CurrentElement.SelectedFrictionMethod == SelectedFrictionMethod.Kutters)
				((ColumnDefinition)flexGridControlSegmentDefinitions.TableModel.ColumnDefinitions[2]).Label = TextManager.Current["fmKuttersNCoefficient"];
			else if (aModel.CurrentElement.SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite)
				((ColumnDefinition)flexGridControlSegmentDefinitions.TableModel.ColumnDefinitions[2]).Label = TextManager.Current["fmCCoefficient"];
			else
				((ColumnDefinition)flexGridControlSegmentDefinitions.TableModel.ColumnDefinitions[2]).Label = TextManager.Current["fmRoughnessCoefficient"];

			// The title joins the localized caption with the element label; HandleElementsChanged
			// rebuilds it the same way.
			this.Text = TextManager.Current["fmIrregularSectionEditor"] + " : " + m_worksheetElementEditorModel.CurrentElement.Label;

			DrawGraph();

		}
		#endregion  //Constructon/Destruction

		#region Public Interface

		/// <summary>
		/// Puts a bitmap of the current chart on the clipboard.
		/// </summary>
		public void Copy()
		{
			Clipboard.SetDataObject(irrSecTChart.Bitmap);

		}

		/// <summary>
		/// This method checks to see if all of the defined segments have a roughness value
		/// of >0 when the user has selected a friction method other than Rigid/Flexible.
		/// </summary>
		public bool CheckSegmentDefinition()
		{
			ArrayList arrSegmentDefinition = (ArrayList)m_SectionDefinitionTableModel.IrregularSectionDefinitionManager.Elements();
			// For the two Darcy-Weisbach methods every segment's roughness height must be
			// positive; for any other method its roughness coefficient must be. The first failing
			// segment puts an error in the status bar and returns false, and an empty segment list
			// passes.
			ArrayList arrSegmentElements = (ArrayList)m_SegmentDefinitionTableModel.IrregularSegmentDefinitionManager.Elements();

			if (m_worksheetElementEditorModel.CurrentElement.SelectedFrictionMethod != SelectedFrictionMethod.DarcyWeisbachSwameeJain
					&& m_worksheetElementEditorModel.CurrentElement.SelectedFrictionMethod != SelectedFrictionMethod.DarcyWeisbachColebrookWhite)
			{
				//loop through all of the segment definitions and find one that has a zero/negative roughness
				for (int j = 0; j < arrSegmentElements.Count; j++)
				{
					if (((IrregularSegmentDefinitionElement)arrSegmentElements[j]).RoughnessCoefficient <= 0)
					{
						//row:j, col:2, 2 -> RoughnessItem
						statusBarAdvPanelIrregularEditor.Text = TextManager.Current["fmRoughnessMustBeGreaterThanZero"];
						statusBarAdvPanelIrregularEditor.Alignment = ToolStripItemAlignment.Left;
						statusBarAdvPanelIrregularEditor.Image = ((Icon)GraphicResourceManager.Current["error"]).ToBitmap();

						// Resetting DialogResult stops the OK button from closing the dialog, so
						// the user can correct the value.
						DialogResult = DialogResult.None;

						return false;
					}
					//end of the if statement
				}
			}
			else
			{
				for (int k = 0; k < arrSegmentElements.Count; k++)
				{
					if (((IrregularSegmentDefinitionElement)arrSegmentElements[k]).RoughnessHeight <= 0)
					{
						statusBarAdvPanelIrregularEditor.Text = TextManager.Current["fmRoughnessHeightMustBeGreaterThanZero"];
						statusBarAdvPanelIrregularEditor.Alignment = ToolStripItemAlignment.Left;
						statusBarAdvPanelIrregularEditor.Image = ((Icon)GraphicResourceManager.Current["error"]).ToBitmap();

						DialogResult = DialogResult.None;

						return false;
					}
				}
			}
			// Reached only when every segment passed the check for the current friction method.
			return true;
		}

		#endregion Public Interface


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on an explicit Dispose, not when called with
			// disposing false.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IrregularEditorForm));
			this.flexGridControlSegmentDefinitions = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.flexGridControlSectionDefinitions = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.irrSecTChart = new Steema.TeeChart.TChart();
			this.line1 = new Steema.TeeChart.Styles.Line();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.xpToolBarSections = new System.Windows.Forms.ToolStrip();
			this.barItemAddSection = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.barItemDeleteSection = new System.Windows.Forms.ToolStripButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.xpToolBarSegments = new System.Windows.Forms.ToolStrip();
			this.barItemAddSegment = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.barItemDeleteSegment = new System.Windows.Forms.ToolStripButton();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.m_ContextMenu = new System.Windows.Forms.ContextMenu();
			this.statusBarAdvIrregularEditor = new System.Windows.Forms.StatusStrip();
			this.statusBarAdvPanelIrregularEditor = new System.Windows.Forms.ToolStripStatusLabel();
			this.groupBox1.SuspendLayout();
			this.xpToolBarSections.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.xpToolBarSegments.SuspendLayout();
			this.statusBarAdvIrregularEditor.SuspendLayout();
			this.SuspendLayout();
			// 
			// flexGridControlSegmentDefinitions
			// 
			this.flexGridControlSegmentDefinitions.AllowGlobalEdit = true;
			this.flexGridControlSegmentDefinitions.AllowQueryBasedFiltering = false;
			this.flexGridControlSegmentDefinitions.ApplicationModel = null;
			this.flexGridControlSegmentDefinitions.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlSegmentDefinitions.CausesValidation = false;
			this.flexGridControlSegmentDefinitions.IsDockingWindow = false;
			this.flexGridControlSegmentDefinitions.ListViewMode = false;
			this.flexGridControlSegmentDefinitions.Location = new System.Drawing.Point(240, 56);
			this.flexGridControlSegmentDefinitions.Name = "flexGridControlSegmentDefinitions";
			this.flexGridControlSegmentDefinitions.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlSegmentDefinitions.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlSegmentDefinitions, false);
			this.flexGridControlSegmentDefinitions.Size = new System.Drawing.Size(304, 136);
			this.flexGridControlSegmentDefinitions.SupportsColumnTooltips = false;
			this.flexGridControlSegmentDefinitions.TabIndex = 3;
			this.flexGridControlSegmentDefinitions.TableModel = null;
			this.flexGridControlSegmentDefinitions.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlSegmentDefinitions_ItemsChanged);
			// 
			// flexGridControlSectionDefinitions
			// 
			this.flexGridControlSectionDefinitions.AllowGlobalEdit = true;
			this.flexGridControlSectionDefinitions.AllowQueryBasedFiltering = false;
			this.flexGridControlSectionDefinitions.ApplicationModel = null;
			this.flexGridControlSectionDefinitions.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlSectionDefinitions.CausesValidation = false;
			this.flexGridControlSectionDefinitions.IsDockingWindow = false;
			this.flexGridControlSectionDefinitions.ListViewMode = false;
			this.flexGridControlSectionDefinitions.Location = new System.Drawing.Point(16, 56);
			this.flexGridControlSectionDefinitions.Name = "flexGridControlSectionDefinitions";
			this.flexGridControlSectionDefinitions.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlSectionDefinitions.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlSectionDefinitions, false);
			this.flexGridControlSectionDefinitions.Size = new System.Drawing.Size(200, 136);
			this.flexGridControlSectionDefinitions.SupportsColumnTooltips = false;
			this.flexGridControlSectionDefinitions.TabIndex = 1;
			this.flexGridControlSectionDefinitions.TableModel = null;
			this.flexGridControlSectionDefinitions.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlSectionDefinitions_ItemsChanged);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonOK.Location = new System.Drawing.Point(163, 488);
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, false);
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// irrSecTChart
			// 
			this.irrSecTChart.Aspect.View3D = false;
			this.irrSecTChart.Aspect.ZOffset = 0;
			this.irrSecTChart.Aspect.Zoom = 5;
			this.irrSecTChart.Aspect.ZoomFloat = 5;
			this.irrSecTChart.Aspect.ZoomText = false;
			this.irrSecTChart.Axes.Bottom.Automatic = false;
			this.irrSecTChart.Axes.Bottom.AutomaticMaximum = false;
			this.irrSecTChart.Axes.Bottom.AutomaticMinimum = false;
			this.irrSecTChart.Axes.Bottom.AxisPen.Visible = false;
			this.irrSecTChart.Axes.Bottom.Grid.Centered = true;
			this.irrSecTChart.Axes.Bottom.Grid.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
			this.irrSecTChart.Axes.Bottom.Labels.ValueFormat = "0+00";
			this.irrSecTChart.Axes.Bottom.LogarithmicBase = 0;
			this.irrSecTChart.Axes.Bottom.Maximum = 24;
			this.irrSecTChart.Axes.Bottom.MaximumOffset = 4;
			this.irrSecTChart.Axes.Bottom.Minimum = 0;
			this.irrSecTChart.Axes.Bottom.MinimumOffset = 4;
			this.irrSecTChart.Axes.Bottom.PositionUnits = Steema.TeeChart.PositionUnits.Pixels;
			this.irrSecTChart.Axes.Bottom.Ticks.Length = 0;
			this.irrSecTChart.Axes.Bottom.Title.Caption = "Station";
			this.irrSecTChart.Axes.Bottom.Title.Lines = new string[] {
        "Station"};
			// 
			// 
			// 
			this.irrSecTChart.Axes.Left.Automatic = false;
			this.irrSecTChart.Axes.Left.AutomaticMaximum = false;
			this.irrSecTChart.Axes.Left.AutomaticMinimum = false;
			this.irrSecTChart.Axes.Left.AxisPen.Visible = false;
			this.irrSecTChart.Axes.Left.Grid.Centered = true;
			this.irrSecTChart.Axes.Left.Labels.ValueFormat = "0.00";
			this.irrSecTChart.Axes.Left.LogarithmicBase = 0;
			this.irrSecTChart.Axes.Left.Maximum = 571;
			this.irrSecTChart.Axes.Left.MaximumOffset = 4;
			this.irrSecTChart.Axes.Left.Minimum = 25;
			this.irrSecTChart.Axes.Left.MinimumOffset = 4;
			this.irrSecTChart.Axes.Left.Ticks.Length = 0;
			this.irrSecTChart.Axes.Left.Title.Caption = "Elevation";
			this.irrSecTChart.Axes.Left.Title.Lines = new string[] {
        "Elevation"};
			// 
			// 
			// 
			this.irrSecTChart.Axes.Top.Visible = false;
			this.irrSecTChart.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.irrSecTChart.Cursor = System.Windows.Forms.Cursors.Default;
			this.irrSecTChart.Header.Lines = new string[0];
			this.irrSecTChart.Legend.Visible = false;
			this.irrSecTChart.Location = new System.Drawing.Point(8, 206);
			this.irrSecTChart.Name = "irrSecTChart";
			this.irrSecTChart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.Lowered;
			this.irrSecTChart.Panel.Bevel.Width = 2;
			this.irrSecTChart.Panel.BevelWidth = 2;
			this.irrSecTChart.Panel.Brush.Color = System.Drawing.SystemColors.ControlLightLight;
			// 
			// 
			// 
			this.irrSecTChart.Series.Add(this.line1);
			this.helpProviderSyrofenForm.SetShowHelp(this.irrSecTChart, false);
			this.irrSecTChart.Size = new System.Drawing.Size(544, 276);
			this.irrSecTChart.TabIndex = 7;
			// 
			// line1
			// 
			this.line1.Brush.Color = System.Drawing.Color.FromArgb(((byte)(68)), ((byte)(102)), ((byte)(163)));
			this.line1.ClickableLine = false;
			this.line1.Color = System.Drawing.Color.FromArgb(((byte)(68)), ((byte)(102)), ((byte)(163)));
			this.line1.ColorEach = false;
			this.line1.ColorEachLine = false;
			this.line1.LinePen.Color = System.Drawing.Color.FromArgb(((byte)(41)), ((byte)(61)), ((byte)(98)));
			this.line1.LinePen.Width = 2;
			this.line1.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
			this.line1.Marks.Callout.ArrowHeadSize = 8;
			this.line1.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
			this.line1.Marks.Callout.Distance = 0;
			this.line1.Marks.Callout.Draw3D = false;
			this.line1.Marks.Callout.Length = 10;
			this.line1.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
			this.line1.Marks.Callout.Visible = false;
			this.line1.Pointer.Brush.Color = System.Drawing.Color.Red;
			this.line1.Pointer.Dark3D = false;
			this.line1.Pointer.Draw3D = false;
			this.line1.Pointer.HorizSize = 3;
			this.line1.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Circle;
			this.line1.Pointer.VertSize = 3;
			this.line1.Pointer.Visible = true;
			this.line1.Title = "line1";
			this.line1.XValues.DataMember = "X";
			this.line1.YValues.DataMember = "Y";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonCancel.Location = new System.Drawing.Point(243, 488);
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, false);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "Cancel";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.xpToolBarSections);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBox1, false);
			this.groupBox1.Size = new System.Drawing.Size(216, 192);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Section Geometry";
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
			this.xpToolBarSections.Size = new System.Drawing.Size(210, 25);
			this.xpToolBarSections.TabIndex = 0;
			this.xpToolBarSections.Text = "toolStrip1";
			// 
			// barItemAddSection
			// 
			this.barItemAddSection.Image = ((System.Drawing.Image)(resources.GetObject("barItemAddSection.Image")));
			this.barItemAddSection.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.barItemAddSection.Name = "barItemAddSection";
			this.barItemAddSection.Size = new System.Drawing.Size(64, 22);
			this.barItemAddSection.Text = "[Insert]";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// barItemDeleteSection
			// 
			this.barItemDeleteSection.Image = ((System.Drawing.Image)(resources.GetObject("barItemDeleteSection.Image")));
			this.barItemDeleteSection.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.barItemDeleteSection.Name = "barItemDeleteSection";
			this.barItemDeleteSection.Size = new System.Drawing.Size(68, 22);
			this.barItemDeleteSection.Text = "[Delete]";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.xpToolBarSegments);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(232, 8);
			this.groupBox2.Name = "groupBox2";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBox2, false);
			this.groupBox2.Size = new System.Drawing.Size(320, 192);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Segment Roughness";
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
			this.xpToolBarSegments.Size = new System.Drawing.Size(314, 25);
			this.xpToolBarSegments.TabIndex = 0;
			this.xpToolBarSegments.Text = "toolStrip2";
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
			// buttonHelp
			// 
			this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonHelp.Location = new System.Drawing.Point(324, 488);
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, false);
			this.buttonHelp.Size = new System.Drawing.Size(75, 23);
			this.buttonHelp.TabIndex = 6;
			this.buttonHelp.Text = "Help";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// statusBarAdvIrregularEditor
			// 
			this.statusBarAdvIrregularEditor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusBarAdvPanelIrregularEditor});
			this.statusBarAdvIrregularEditor.Location = new System.Drawing.Point(0, 514);
			this.statusBarAdvIrregularEditor.Name = "statusBarAdvIrregularEditor";
			this.statusBarAdvIrregularEditor.Size = new System.Drawing.Size(562, 22);
			this.statusBarAdvIrregularEditor.TabIndex = 8;
			this.statusBarAdvIrregularEditor.Text = "statusStrip1";
			// 
			// statusBarAdvPanelIrregularEditor
			// 
			this.statusBarAdvPanelIrregularEditor.Name = "statusBarAdvPanelIrregularEditor";
			this.statusBarAdvPanelIrregularEditor.Size = new System.Drawing.Size(0, 17);
			// 
			// IrregularEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(562, 536);
			this.Controls.Add(this.statusBarAdvIrregularEditor);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.irrSecTChart);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.flexGridControlSectionDefinitions);
			this.Controls.Add(this.flexGridControlSegmentDefinitions);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(500, 520);
			this.Name = "IrregularEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "IrregularEditorForm";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.xpToolBarSections.ResumeLayout(false);
			this.xpToolBarSections.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.xpToolBarSegments.ResumeLayout(false);
			this.xpToolBarSegments.PerformLayout();
			this.statusBarAdvIrregularEditor.ResumeLayout(false);
			this.statusBarAdvIrregularEditor.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}


		#region Bindings/Events

		protected override void InitializeBindings()
		{
				
		}

		/// <summary>
		/// Every subscription here has a matching removal in DisposeEvents. The models and the
		/// event channel come from outside the form, so a handler left attached would keep this
		/// form reachable and keep its handlers running after it closes.
		/// </summary>
		protected override void InitializeEvents()
		{
			m_SegmentDefinitionTableModel.ItemsChanged
				+= new ItemsChangedEventHandler(m_SegmentDefinitionTableModel_ItemsChanged);

			m_CutMenuItem.Click += new EventHandler(m_CutMenuItem_Click);
			m_CopyMenuItem.Click += new EventHandler(m_CopyMenuItem_Click);
			m_PasteMenuItem.Click += new EventHandler(m_PasteMenuItem_Click);

			// Both grids share the same mouse handlers, which decide by focus which grid was
			// clicked.
			this.flexGridControlSectionDefinitions.Grid.MouseDown += new MouseEventHandler(Grid_MouseDown);
			this.flexGridControlSegmentDefinitions.Grid.MouseDown += new MouseEventHandler(Grid_MouseDown);

			this.flexGridControlSectionDefinitions.Grid.MouseUp += new MouseEventHandler(Grid_MouseUp);
			this.flexGridControlSegmentDefinitions.Grid.MouseUp += new MouseEventHandler(Grid_MouseUp);

			this.KeyDown += new KeyEventHandler(IrregularEditorForm_KeyDown);

			// Changes to worksheet elements reach the title bar through this channel.
			m_worksheetElementEditorModel.EventChannel.ElementsChanged
				+= new DomainElementsChangeHandler(HandleElementsChanged);

			m_worksheetElementEditorModel.FormatChanged
				+= new FormatChangeHandler(m_worksheetElementEditorModel_FormatChanged);

			this.barItemAddSection.Click += new EventHandler(barItemISectionInsert_Click);
			this.barItemDeleteSection.Click += new EventHandler(barItemSectionDelete_Click);


			barItemAddSegment.Click += new EventHandler(barItemISegmentInsert_Click);
			barItemDeleteSegment.Click += new EventHandler(barItemSegmentDelete_Click);
		}

		/// <summary>
		/// Mirrors InitializeEvents, so any subscription added there needs its removal added here.
		/// </summary>
		protected override void DisposeEvents()
		{
			m_SegmentDefinitionTableModel.ItemsChanged
				-= new ItemsChangedEventHandler(m_SegmentDefinitionTableModel_ItemsChanged);

			m_CutMenuItem.Click -= new EventHandler(m_CutMenuItem_Click);
			m_CopyMenuItem.Click -= new EventHandler(m_CopyMenuItem_Click);
			m_PasteMenuItem.Click -= new EventHandler(m_PasteMenuItem_Click);

			this.flexGridControlSectionDefinitions.Grid.MouseDown -= new MouseEventHandler(Grid_MouseDown);
			this.flexGridControlSegmentDefinitions.Grid.MouseDown -= new MouseEventHandler(Grid_MouseDown);

			this.flexGridControlSectionDefinitions.Grid.MouseUp -= new MouseEventHandler(Grid_MouseUp);
			this.flexGridControlSegmentDefinitions.Grid.MouseUp -= new MouseEventHandler(Grid_MouseUp);

			this.KeyDown -= new KeyEventHandler(IrregularEditorForm_KeyDown);

			m_worksheetElementEditorModel.EventChannel.ElementsChanged
				-= new DomainElementsChangeHandler(HandleElementsChanged);

			m_worksheetElementEditorModel.FormatChanged
				-= new FormatChangeHandler(m_worksheetElementEditorModel_FormatChanged);

			this.barItemAddSection.Click -= new EventHandler(barItemISectionInsert_Click);
			this.barItemDeleteSection.Click -=new EventHandler(barItemSectionDelete_Click);

			this.barItemAddSegment.Click -= new EventHandler(barItemISegmentInsert_Click);
			this.barItemDeleteSegment.Click -= new EventHandler(barItemSegmentDelete_Click);
		}
		#endregion  //Bindings/Events

		#region UI Callbacks

		/// <summary>
		/// This method inserts a new row into the Irregular Section grid.
		/// </summary>
		private void barItemISectionInsert_Click(object sender, System.EventArgs e)
		{
			// Insertion goes through the table model, not through the grid control.
			m_SectionDefinitionTableModel.InsertNew();
		}

		/// <summary>
		/// This method detects the deletion of rows from the Irregular Section Grid.
		/// </summary>
		private void barItemSectionDelete_Click(object sender, System.EventArgs e)
		{
			// handle single line delete
			if(m_SectionDefinitionTableModel.Position != -1)
			{
				// A Position of -1 means there is no current row, so nothing is removed; otherwise
				// only the current row is passed to RemoveIndices as a one-item list.
				ArrayList indices = new ArrayList();
				indices.Add(m_SectionDefinitionTableModel.Position);
				m_SectionDefinitionTableModel.RemoveIndices(indices);
			}
		}

		/// <summary>
		/// This method detects the click to insert a Irregular roughness segment entry
		/// in the grid.
		/// </summary>
		private void barItemISegmentInsert_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A failing insert is shown in the status bar instead of propagating out of the
				// click handler.
				m_SegmentDefinitionTableModel.InsertOrAppend();
			}
			catch(Exception ex)
			{
				statusBarAdvPanelIrregularEditor.Text = ex.Message;
				statusBarAdvPanelIrregularEditor.Image =  ((Icon)GraphicResourceManager.Current["error"]).ToBitmap();
			}
		}

		/// <summary>
		/// This method removes an entry from the Irregular Segment Definitions.
		/// </summary>
		private void barItemSegmentDelete_Click(object sender, System.EventArgs e)
		{
			// handle single line delete
			if(m_SegmentDefinitionTableModel.Position != -1)
			{
				// As with sections, only the current segment row is removed, and nothing happens
				// when Position is -1.
				ArrayList indices = new ArrayList();
				indices.Add(m_SegmentDefinitionTableModel.Position);
				m_SegmentDefinitionTableModel.RemoveIndices(indices);
			}
		}
		#endregion UI Callbacks

		#region Form Handling
		/// <summary>
		/// This method updates the data grid when the grid contents have changed
		/// via elevation of segment definition editing in the grid.
		/// </summary>
		/// <param name="aoSender"></param>
		/// <param name="aea"></param>
		protected override void RefreshBoundControls(object aoSender, System.EventArgs	aea)
		{
			// Repaints both grids; called for any segment model change as well as by the base
			// form.
			flexGridControlSectionDefinitions.Refresh();
			flexGridControlSegmentDefinitions.Refresh();
		}

		/// <summary>
		/// This method commits the current contents of the Data Grid to the Irregular
		/// Element's Element List.
		/// </summary>
		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Commit any edits that may have occurred in the data grids
			SectionDefinitionTableModel.Commit();
			SegmentDefinitionTableModel.Commit();

			// Base closing runs only after both table models are committed. Nothing here checks
			// DialogResult, so the commit happens whichever button closed the dialog.
			base.SyrofenForm_Closing(sender, e);
		}

		private void m_SegmentDefinitionTableModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			// Any item change in the segment model repaints both grids.
			RefreshBoundControls(aobject, null);
		}

		#endregion  //Form Handling

		#region WindowsForm-specific Code

		private void InitializeIcons()
		{			
			// WinForms Code
			xpToolBarSections.ImageList = ToolbarMenuImages.Images;
			// Both toolbars use the same image list and the same two indices, so the add and
			// delete buttons look alike in both group boxes.
			barItemAddSection.ImageIndex = 29;
			barItemDeleteSection.ImageIndex = 30;

			xpToolBarSegments.ImageList = ToolbarMenuImages.Images;
			barItemAddSegment.ImageIndex = 29;
			barItemDeleteSegment.ImageIndex = 30;

			Icon = (Icon)GraphicResourceManager.Current["edit"];
		}

		private void HandleElementsChanged(object sender, DomainElementsChangedEventArgs e)
		{
			// Confirm that current element exists
			if( e.ElementIds[0] == m_ElementID )
			{
				// Only the first id in the event is compared. When it is this element, the title
				// is rebuilt with the element's current label.
				this.Text = TextManager.Current["fmIrregularSectionEditor"] + " : " + m_worksheetElementEditorModel.CurrentElement.Label;
			}

		}

		private void flexGridControlSectionDefinitions_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			// Any section edit clears the previous status message, shows a blank icon, redraws the
			// chart and refreshes the segment grid.
			statusBarAdvPanelIrregularEditor.Text = "";
			statusBarAdvPanelIrregularEditor.Image =  ((Icon)GraphicResourceManager.Current["blankicon"]).ToBitmap();

			DrawGraph();

			flexGridControlSegmentDefinitions.Refresh();
		}

		private void flexGridControlSegmentDefinitions_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			statusBarAdvPanelIrregularEditor.Text = "";
			statusBarAdvPanelIrregularEditor.Image =  ((Icon)GraphicResourceManager.Current["blankicon"]).ToBitmap();

			// Only modifications are checked here; inserts and deletes skip the station-order
			// check.
			switch(e.ItemChangeType)
			{
				case ItemChangeType.ItemsModified:
					ArrayList arrSegmentDefinitionsForEdit = (ArrayList)m_SegmentDefinitionTableModel.IrregularSegmentDefinitionManager.Elements();
					for(int j=0; j < arrSegmentDefinitionsForEdit.Count; j++)
					{
						// A segment from 4 to 4, or from 6 to 2, fails this check. The inner break
						// stops at the first bad segment and leaves its message in place.
						if(((IrregularSegmentDefinitionElement)(arrSegmentDefinitionsForEdit[j])).StartingStation >= ((IrregularSegmentDefinitionElement)(arrSegmentDefinitionsForEdit[j])).EndingStation)
						{
							statusBarAdvPanelIrregularEditor.Text = TextManager.Current["fmEndStationMustBeGreaterThanStartStation"];
							statusBarAdvPanelIrregularEditor.Image =  ((Icon)GraphicResourceManager.Current["error"]).ToBitmap();
							break;
						}
					}
					break;

				default:
					break;
			}
			// Repaints the form before the chart is rebuilt from the edited segments.
			this.Refresh();

			// draw the graph 
			DrawGraph();

		}
		private void m_worksheetElementEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			// Redraws so the station labels and display units follow the new format.
			DrawGraph();
		}

		/// <summary>
		/// Drawing the Irregular Channel and its boundaries
		/// </summary>
		private void DrawGraph()
		{
			
			// The bottom axis label format is "0+" followed by one '#' per decimal place of the
			// station formatter; with Places = 2 it becomes "0+##".
			StationFormatter format = ((StationFormatter)m_SectionDefinitionTableModel.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StationFormatter)]);
			string strFormat = "0+";
			for (int i = 0; i < format.Places; i++)
				strFormat += "#";

			irrSecTChart.Axes.Bottom.Labels.ValueFormat = strFormat;


			// create arrays of data for charting the Irregular Channel
			FieldDefinition fieldDefinitionStationFromOpenEditor = (FieldDefinition)m_SectionDefinitionTableModel.FieldDefinitionNamed("IrregularSectionDefinitionElement.Station");
			FieldDefinition fieldDefinitionElevation = (FieldDefinition)m_SectionDefinitionTableModel.FieldDefinitionNamed("IrregularSectionDefinitionElement.Elevation");

			FieldDefinition fieldDefinitionStartingStation = (FieldDefinition)m_SegmentDefinitionTableModel.FieldDefinitionNamed("StartingStation");
			FieldDefinition fieldDefinitionEndingStation = (FieldDefinition)m_SegmentDefinitionTableModel.FieldDefinitionNamed("EndingStation");

			ArrayList arrSegmentDefinition = (ArrayList)m_SegmentDefinitionTableModel.IrregularSegmentDefinitionManager.Elements();
			ArrayList arrSectionElementsDefined = (ArrayList)m_SectionDefinitionTableModel.IrregularSectionDefinitionManager.Elements();

			// The point arrays are sized from the station field's row count and the segment arrays
			// from the starting-station field's count; the Elements() lists are read up to those
			// counts.
			double[] astationFromOpenEditor = new double[fieldDefinitionStationFromOpenEditor.EditorModel.Count];
			double[] arrelevationFromOpenEditor = new double[fieldDefinitionStationFromOpenEditor.EditorModel.Count];

			int[] arrStartingStationSegmentDefinition = new int[fieldDefinitionStartingStation.EditorModel.Count];
			int[] arrEndingStationSegmentDefinition = new int[fieldDefinitionStartingStation.EditorModel.Count];

			// Each stored station is converted from feet into the station formatter's display unit
			// so the axis matches the grid. Elevations are used as the field definition supplies
			// them.
			Unit displayUnit = Unit.Feet;
			for (int i = 0; i < fieldDefinitionStationFromOpenEditor.EditorModel.Count; i++)
			{
				astationFromOpenEditor[i] = format.DisplayUnit.ConvertFrom(((IrregularSectionDefinitionElement)arrSectionElementsDefined[i]).Station, displayUnit);
				arrelevationFromOpenEditor[i] = Convert.ToDouble(fieldDefinitionElevation.GetValueAt(i));
			}
			for (int i = 0; i < fieldDefinitionStartingStation.EditorModel.Count; i++)
			{
				// Segment start and end are whole numbers, which IsStationMatchExactly compares
				// against section point positions.
				arrStartingStationSegmentDefinition[i] = ((IrregularSegmentDefinitionElement)arrSegmentDefinition[i]).StartingStation;
				arrEndingStationSegmentDefinition[i] = ((IrregularSegmentDefinitionElement)arrSegmentDefinition[i]).EndingStation;
			}

			// Clear previous series and draw the Irregular Channel
			this.irrSecTChart.Series.RemoveAllSeries();

			// The old series were removed just above; building the line with the chart attaches it
			// to irrSecTChart.
			line1 = new Steema.TeeChart.Styles.Line(irrSecTChart.Chart);
			line1.LinePen.Width = 2;
			// The profile is drawn green when at least one segment is defined and red when there
			// are none.
			line1.Color = arrStartingStationSegmentDefinition.Length != 0 ? Color.Green : Color.Red;
			line1.Add(astationFromOpenEditor, arrelevationFromOpenEditor);

			// A second series marks, with green circles, each section point whose index is the
			// start or end of some segment.
			Steema.TeeChart.Styles.Points points1 = new Steema.TeeChart.Styles.Points();
			this.irrSecTChart.Series.Add(points1);
			points1.Pointer.Style = PointerStyles.Circle;
			points1.Pointer.Color = Color.Green;
			points1.Pointer.HorizSize = 3;
			points1.Pointer.VertSize = 3;
			for (int i = 0; i < astationFromOpenEditor.Length; i++)
			{
				if (IsStationMatchExactly(i, arrStartingStationSegmentDefinition, arrEndingStationSegmentDefinition))
					points1.Add(astationFromOpenEditor[i], arrelevationFromOpenEditor[i]);
			}

			// The axes are fitted to the line's data with 0.25 of padding on each side; elevations
			// 10 to 20 give a left axis from 9.75 to 20.25.
			this.irrSecTChart.Axes.Left.SetMinMax(line1.MinYValue() - 0.25, line1.MaxYValue() + 0.25);
			this.irrSecTChart.Axes.Bottom.SetMinMax(line1.MinXValue() - 0.25, line1.MaxXValue() + 0.25);
		}

		bool IsStationMatchExactly(int index, int[] aStartStations, int[] aEndStations)
		{
			// Linear scan over all segments; with no segments nothing matches. For example,
			// segments (0,3) and (3,6) mark points 0, 3 and 6.
			for (int i = 0; i < aStartStations.Length; i++)
			{
				if (index == aStartStations[i] || index == aEndStations[i])
					return true;
			}
			return false;
		}

		bool IsNextStationCovered(int index, int[] aStartStations, int[] aEndStations)
		{
			int station = index + 1;
			for (int i = 0; i < aStartStations.Length; i++)
			{
				if (station == aEndStations[i])
					return true;
				if (station > aStartStations[i] && station < aEndStations[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// This method sets the user editted values into the PopUpForm Element Model.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The checks run in this order and the first exception stops the rest: a two-point
			// vertical line, crossing lines, a closed section, overlapping segments, missing
			// segments, then roughness. CheckSegmentDefinition reports its own failure without
			// throwing.
			try
			{
				//let's check to see if the line only has two points, in which case it's a single
				//vertical line.
				m_SectionDefinitionTableModel.CheckForSingleVerticalLine();

				CheckForLineIntersection();

				m_SectionDefinitionTableModel.IsValidClosedSegment();
				m_SegmentDefinitionTableModel.IsSegmentOverlap();
				m_SegmentDefinitionTableModel.IsSegmentsMissing();

				//we also have to check to see if each segment definition has added roughness
				//so that when the user decides to compute the analysis, we don't get and flags appearing
				//in the outfile signifying an error in calculating
				if (!CheckSegmentDefinition())
					return;					//aborts the method call if roughness is zero/negative.

			}
			catch(Exception ex)
			{
				statusBarAdvPanelIrregularEditor.Text = ex.Message;
				statusBarAdvPanelIrregularEditor.Image = ((Icon)GraphicResourceManager.Current["error"]).ToBitmap();

				// Setting DialogResult to None keeps the dialog open after a failed check.
				DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// This method checks to see if any lines intersect and then alerts the user.
		/// </summary>
		private void CheckForLineIntersection()
		{
			// Compares each line between two consecutive points with every later line. With fewer
			// than three points no pair reaches the crossing test.
			ArrayList irrelementsList = (ArrayList)m_SectionDefinitionTableModel.IrregularSectionDefinitionManager.Elements();

			double x0=0, y0=0, x1=0, y1=0, x2=0, y2=0, x3=0, y3=0;
			double TXold, TYold;
			bool RBold = false;

			for(int j=0; j < irrelementsList.Count-1; j++)
			{
				//the line we're comparing against
				x0 = ((IrregularSectionDefinitionElement)irrelementsList[j]).Station;
				y0 = ((IrregularSectionDefinitionElement)irrelementsList[j]).Elevation;
				
				x1 = ((IrregularSectionDefinitionElement)irrelementsList[j+1]).Station;
				y1 = ((IrregularSectionDefinitionElement)irrelementsList[j+1]).Elevation;

				for(int k=j+1; k < irrelementsList.Count-1; k++)
				{
					x2 = ((IrregularSectionDefinitionElement)irrelementsList[k]).Station;
					y2 = ((IrregularSectionDefinitionElement)irrelementsList[k]).Elevation;
				
					x3 = ((IrregularSectionDefinitionElement)irrelementsList[k+1]).Station;
					y3 = ((IrregularSectionDefinitionElement)irrelementsList[k+1]).Elevation;

					// CrossingLines tests the two lines and returns the crossing point. A hit is
					// ignored when the later line starts at the station where the first one ends,
					// as neighbouring lines sharing a point do, or ends at the station where the
					// first one starts.
					RBold = Graphics3D.CrossingLines(x0, y0, x1, y1, x2, y2, x3, y3, out TXold, out TYold);
					if(RBold == true && x1 != x2 && x0 != x3)
					{
						 // The crossing station is rounded to two decimals for the message, so
						 // 12.3456 becomes 12.35.
						 TXold = Math.Round(TXold, 2);
						 TYold = Math.Round(TYold, 2);
						throw new Exception(TextManager.Current["fmTwoLinesIntersectAtStation"] + " " + TXold.ToString());
					}
				}
			}
		}

		/// <summary>
		/// This method displays the Irregular Help File.
		/// </summary>
		private void OpenHelp()
		{
			// Opens the help file in a tri-pane window with a fixed context number.
			aHelpDocument.ShowHelp(this, HtmlHelp.HelpWindowType.TriPane, 25229);
		}

		/// <summary>
		/// This method shows the help file contextuallty
		/// </summary>
		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			OpenHelp();
		}

		/// <summary>
		/// This method handles the F1 std help key down and calls the
		/// help file context sensitive frame to display.
		/// </summary>
		private void IrregularEditorForm_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview is set on the form, so F1 reaches this handler even while a grid has
			// focus.
			if((e.KeyCode == Keys.F1))
				OpenHelp();
		}

		#region Events

		/// <summary>
		/// This method is called when there is a change in the table of data.
		/// </summary>

		private void SegmentDefinitionTableModel_SegmentDefinitionChanged(object sender, System.EventArgs e)
		{
			// Segment definition changes refresh the segment grid and redraw the chart.
			flexGridControlSegmentDefinitions.Refresh();
			DrawGraph();
		}
		#endregion  //Events 

		private void m_SectionDefinitionTableModel_SectionDefinitionChanged(object sender, System.EventArgs e)
		{
			// Section definition changes also refresh the segment grid, not the section grid,
			// before redrawing.
			flexGridControlSegmentDefinitions.Refresh();
			DrawGraph();
		}


		/// <summary>
		/// Intialize text srtings
		/// </summary>
		protected override void InitializeText()
		{
			// Win Only code:
			this.barItemAddSection.Text          =  TextManager.Current["AddSection"];
			// Each toolbar button uses the same localized text for its caption and its tooltip.
			this.barItemAddSection.ToolTipText          =  TextManager.Current["AddSection"];
			this.barItemDeleteSection.Text       =  TextManager.Current["DeleteSection"];
			this.barItemDeleteSection.ToolTipText       =  TextManager.Current["DeleteSection"];
			this.barItemAddSegment.Text          =  TextManager.Current["AddSegment"];
			this.barItemAddSegment.ToolTipText          =  TextManager.Current["AddSegment"];
			this.barItemDeleteSegment.Text       =  TextManager.Current["DeleteSegment"];
			this.barItemDeleteSegment.ToolTipText       =  TextManager.Current["DeleteSegment"];
		}

		//section ContextMenu code
		private void InitializeSectionGridContextMenu()
		{
			// Clears the menu and re-adds the shared items, so nothing merged on a previous
			// right-click remains.
			m_ContextMenu.MenuItems.Clear( );

			m_ContextMenu.MenuItems.Add(m_CutMenuItem);
			m_ContextMenu.MenuItems.Add(m_CopyMenuItem);
			m_ContextMenu.MenuItems.Add(m_PasteMenuItem);

			// if the bound control cannot be edited they should not be able to use ContextMenu to edit

			if(!flexGridControlSectionDefinitions.TableModel.AllowEdit)
			{
				// When the section model does not allow editing, Cut, Copy and Paste are disabled
				// together.
				m_ContextMenu.MenuItems[0].Enabled=false;
			}
			if(!flexGridControlSectionDefinitions.TableModel.AllowEdit)
			{
				m_ContextMenu.MenuItems[1].Enabled=false;
			}
			if(!flexGridControlSectionDefinitions.TableModel.AllowEdit)
			{
				m_ContextMenu.MenuItems[2].Enabled=false;
			}
		}

		//segment ContextMenu code
		private void InitializeSegmentGridContextMenu()
		{
			m_ContextMenu.MenuItems.Clear( );

			m_ContextMenu.MenuItems.Add(m_CutMenuItem);
			m_ContextMenu.MenuItems.Add(m_CopyMenuItem);
			m_ContextMenu.MenuItems.Add(m_PasteMenuItem);

			// if the bound control cannot be edited they should not be able to use ContextMenu to edit

			if(!flexGridControlSegmentDefinitions.TableModel.AllowEdit)
			{
				// The same rule as for sections, driven by the segment model's AllowEdit.
				m_ContextMenu.MenuItems[0].Enabled=false;
			}
			if(!flexGridControlSegmentDefinitions.TableModel.AllowEdit)
			{
				m_ContextMenu.MenuItems[1].Enabled=false;
			}
			if(!flexGridControlSegmentDefinitions.TableModel.AllowEdit)
			{
				m_ContextMenu.MenuItems[2].Enabled=false;
			}
		}

		private void Grid_MouseDown(object sender, MouseEventArgs e)
		{

			// Only right-clicks open the menu, and the target grid is chosen by focus, not by
			// sender.
			if (e.Button == MouseButtons.Right)
			{
				System.Drawing.Point ContextPoint = new System.Drawing.Point(e.X, e.Y);

				//Find out which control is clicked
				if(flexGridControlSegmentDefinitions.Grid.Focused)
				{
					InitializeSegmentGridContextMenu();
					if (flexGridControlSegmentDefinitions.Grid.ContextMenu != null)
					{
						// The grid's own context menu, if it has one, is merged below a separator.
						m_ContextMenu.MenuItems.Add(m_SeparatorMenuItem);
						m_ContextMenu.MergeMenu(flexGridControlSegmentDefinitions.Grid.ContextMenu);
					}

					// Focus on the grid
					flexGridControlSegmentDefinitions.Grid.Focus();

					// Since the original event is relative to control's client area,
					// context menu's client area, we need to relocate the event
					// to the client area of the containing form.
					ContextPoint.X = e.X + flexGridControlSegmentDefinitions.Location.X;
					ContextPoint.Y = e.Y + flexGridControlSegmentDefinitions.Location.Y;
				}
				else if(flexGridControlSectionDefinitions.Grid.Focused)
				{
					InitializeSectionGridContextMenu();
					if (flexGridControlSectionDefinitions.Grid.ContextMenu != null)
					{
						m_ContextMenu.MenuItems.Add(m_SeparatorMenuItem);
						m_ContextMenu.MergeMenu(flexGridControlSectionDefinitions.Grid.ContextMenu);
					}
					// Focus on the grid
					flexGridControlSectionDefinitions.Grid.Focus();
					//there are only two rows, so don't set the x to be relative to the entire form
					ContextPoint.Y = e.Y + flexGridControlSectionDefinitions.Location.Y;
				}

				// If neither grid has focus, the menu keeps its previous items and opens at the
				// grid-relative point.
				m_ContextMenu.Show(this, ContextPoint);
			}
		}

		private void m_CutMenuItem_Click(object sender, EventArgs e)
		{
			// Cut and Copy act on whichever grid has focus; with neither focused nothing happens.
			if (this.flexGridControlSectionDefinitions.Grid.Focused) flexGridControlSectionDefinitions.CopyToClipboard(true);
			else if (this.flexGridControlSegmentDefinitions.Grid.Focused) flexGridControlSegmentDefinitions.CopyToClipboard(true);
		}

		private void m_CopyMenuItem_Click(object sender, EventArgs e)
		{
			if (this.flexGridControlSectionDefinitions.Grid.Focused) flexGridControlSectionDefinitions.CopyToClipboard(true);
			else if (this.flexGridControlSegmentDefinitions.Grid.Focused) flexGridControlSegmentDefinitions.CopyToClipboard(true);
		}

		private void m_PasteMenuItem_Click(object sender, EventArgs e)
		{
			// Paste goes into whichever grid has focus; with neither focused nothing happens.
			if (this.flexGridControlSectionDefinitions.Grid.Focused) flexGridControlSectionDefinitions.PasteFromClipboard( );
			else if (this.flexGridControlSegmentDefinitions.Grid.Focused) flexGridControlSegmentDefinitions.PasteFromClipboard( );

		}


		private void Grid_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.flexGridControlSectionDefinitions.Grid.Focused)
			{
			}
			else if (this.flexGridControlSegmentDefinitions.Grid.Focused)
			{
			}
		}


		#endregion  //WindowsForm-specific Code

		private ITableEditorModel SectionDefinitionTableModel
		{
			get
			{
				// Exposes the model through the ITableEditorModel interface; SyrofenForm_Closing
				// commits through it.
				return m_SectionDefinitionTableModel;
			}
		}

		private ITableEditorModel SegmentDefinitionTableModel
		{
			get
			{
				return m_SegmentDefinitionTableModel;
			}
		}

	}
}
