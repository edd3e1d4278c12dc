/*
 * Shows one element's cross section or profile in a window, either as a TeeChart chart or as a
 * drawing painted straight onto a panel, as the drawing object's IsChartDrawing decides. Panel
 * paints, resizes and resets of the element in the editor model all go through Draw or
 * SetDrawingPane on that drawing object. Copy and the report path render a separate 600 by 300
 * image. For the report, that image goes to a report editor model, which is run and then previewed
 * or printed. The Print and PrintPreview methods share the m_printing flag to choose between
 * printing and previewing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Grid;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Hydraulics;

using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Forms.Drawing;

using Steema.TeeChart;
using Steema.TeeChart.Drawing;

using Syrofen.FlowMaster.Images;

using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;

namespace Syrofen.FlowMaster.Forms {
	/// <summary>
	/// Summary description for CrossSectionForm.
	/// </summary>
	public class CrossSectionForm : Syrofen.FlowMaster.Forms.FlowMasterForm {
		#region Fields (5) 

		private Drawing.IDrawing m_CrossSection;
		private System.Windows.Forms.Panel panelDrawingPane;
		private Steema.TeeChart.TChart tChart;
		private System.Windows.Forms.ToolStrip xpToolBarCrossSection;
		private System.Windows.Forms.ToolStripButton barItemPrintPreview;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton barItemOptions;

		private const float CHART_MIN_WIDTH  = 3;
		private const float CHART_MIN_HEIGHT = 3;

		private System.ComponentModel.Container components = null;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// The drawing passed in must derive from CrossSectionBase, because both this constructor
		/// and the ElementEditorModel property cast to it. InitializeIcons has to run after
		/// InitializeComponent, since it sets images on toolbar items that InitializeComponent
		/// creates.
		/// </summary>
		public CrossSectionForm(Syrofen.FlowMaster.Forms.Drawing.IDrawing aCrossSection, ITreeNodeModel aNodeModel, SyrofenFormModel formModel) : base(formModel, aNodeModel) {
			// Required by the Windows Form Designer InitializeComponent()
			InitializeComponent();
			InitializeIcons();

			m_CrossSection = aCrossSection;

			m_ElementID = ((CrossSectionBase)aCrossSection).ElementID;

			//Set the text in the caption
			if (((CrossSectionBase)aCrossSection).ElementEditorModel is Syrofen.FlowMaster.Adapting.Pipes.PressurePipeElementEditorModel) {
				// ElementEditorModel reads m_CrossSection, so this line needs the assignment above
				// it. A pressure pipe element gets the profile caption; every other element gets
				// the cross section caption.
				this.Text = TextManager.Current["fmProfile"] + ElementEditorModel.CurrentElement.Label;
			}
			else {
				this.Text = TextManager.Current["fmCrossSection"] + ElementEditorModel.CurrentElement.Label;
			}
			
		}

		#endregion Constructors 

		#region Methods (3) 

		// Public Methods (3) 

		/// <summary>
		/// Draws the cross section graph, either on the chart control or on the drawing pane.
		/// </summary>
		public void Draw() {
			// In chart mode the chart is resized to fit the panel at the drawing's aspect ratio
			// and then drawn into. Otherwise the chart is hidden so it does not cover the panel,
			// and the drawing is painted onto a Graphics made from the panel, which the using
			// block releases.
			if (CrossSection.IsChartDrawing) {
				// calculate size of tchart control
				Size size = CalculateSizeOfChartControl(panelDrawingPane.Width, panelDrawingPane.Height, CrossSection.AspectRatio);
				tChart.Size = size;
				tChart.Visible = true;
				CrossSection.Draw(tChart);
			}
			else {
				tChart.Visible = false;
				using (Graphics paneGraphics = panelDrawingPane.CreateGraphics()) {
					m_CrossSection.Draw(paneGraphics);
				}
			}
		}

		/// <summary>
		/// The same report as the print preview, sent to the printer.
		/// </summary>
		public void Print()
		{
			// The finally block clears the flag even when the report throws. Without it, later
			// print previews would go to the printer.
			m_printing = true;
			try
			{
				PrintPreview();
			}
			finally
			{
				m_printing = false;
			}
		}

		private bool m_printing;

		public void PrintPreview() {
			Cursor.Current = Cursors.WaitCursor;

			// The report is built from a new element editor model taken from the current one. Its
			// title is the cross section's Name, not the element label used in the window caption.
			FlowMasterElementEditorModel elementEditorModel = ElementEditorModel.NewElementEditorModel();

			string crossSectionLabel = ((CrossSectionBase)CrossSection).Name;
			OpenCrossSectionReport(elementEditorModel, crossSectionLabel);
			
			Cursor.Current = Cursors.Default;
		}

		public void Copy() {
			Cursor.Current = Cursors.WaitCursor;
			Image image = new Bitmap(600, 300);

			// chart style graph
			if (CrossSection.IsChartDrawing) {
				// The visible chart itself is resized to fit 600 by 300 and redrawn so that its
				// bitmap can be copied. Draw gives it the panel size again on the next paint.
				Size size = CalculateSizeOfChartControl(600, 300, CrossSection.AspectRatio);
				tChart.Size = size;
				CrossSection.Draw(tChart);
				image = tChart.Bitmap;
			}

			//drawing style graph
			else {
				image = GetCrossSectionImage();
			}
			Clipboard.SetDataObject(image);
			Cursor.Current = Cursors.Default;
		}

		#endregion Methods 
		#region Properties (1) 

		public Drawing.IDrawing CrossSection { get { return m_CrossSection; } }
		#endregion Properties 

		#region XPEventHandlers
		/// <summary>
		/// DisposeEvents unhooks the toolbar and ItemsChanged handlers that InitializeEvents
		/// attached.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}			
			base.Dispose( disposing );
			DisposeEvents();
		}

		protected override void InitializeBindings() {
		}

		protected override void InitializeEvents() {
			barItemPrintPreview.Click += new EventHandler(barItemPrintPreview_Click);			
			barItemOptions.Click += new EventHandler(barItemOptions_Click);

			// This subscription is how edits to the element reach the window; HandleItemsChanged
			// filters them.
			ElementEditorModel.ItemsChanged += new ItemsChangedEventHandler(HandleItemsChanged);

			base.InitializeEvents();
		}

		protected override void DisposeEvents() {
			// Removing a freshly created delegate works because delegates compare equal when they
			// have the same target and method.
			barItemPrintPreview.Click -= new EventHandler(barItemPrintPreview_Click);
			barItemOptions.Click -= new EventHandler(barItemOptions_Click);

			ElementEditorModel.ItemsChanged -= new ItemsChangedEventHandler(HandleItemsChanged);

			base.DisposeEvents();
		}
		#endregion

		#region Utility methods
		/// <summary>
		/// Builds the 600 by 300 image used for printing the form and, for drawings (not charts),
		/// by Copy.
		/// </summary>
		private Image GetCrossSectionImage() {
			// In chart mode this uses a new off-screen chart from CreateTChartControl rather than
			// the on-screen tChart, so the window's chart keeps its size.
			Image image = new Bitmap(600, 300);

			// chart style graph
			if (CrossSection.IsChartDrawing) {
				TChart tchart = CreateTChartControl();
				Size size = CalculateSizeOfChartControl(600, 300, CrossSection.AspectRatio);
				tchart.Size = size;
				CrossSection.Draw(tchart);
				image = tchart.Bitmap;
			}

			//drawing style graph
			else {
				Graphics g = Graphics.FromImage(image);
				// The drawing pane is set to the bitmap size here and set back to the window size
				// after drawing.
				m_CrossSection.SetDrawingPane(20, 150, 20, 150, 600, 300);
				m_CrossSection.Draw(g);
				// The margins are the same as in CrossSectionForm_SizeChanged, so the drawing ends
				// up in the same state as after a resize.
				m_CrossSection.SetDrawingPane(20, 150, 20, 150, this.Width, this.Height);
			}

			return image;
		}

		/// <summary>
		/// This will calculate the size of the chart control.  The problem is that TChart controls do not resize with their aspect ratios, i.e.
		/// they always resize the same with their parent, but do not maintain their intrinsic aspect ratio.  So this method calculates the
		/// size of the control so that it is the same aspect ratio as the cross section (which depend on the max height and width and the aspect ratio).
		/// 
		/// Then the returned size is a size that will fit the max width and height as well as the aspect ratio. WHEW!
		/// </summary>
		private Size CalculateSizeOfChartControl(float maxWidth, float maxHeight, float aspectRatio) {

			const float MIN_WIDTH = 3;
			const float MIN_HEIGHT = 3;

			// Use maximum
			float maxCrossSectionSide = Math.Max(maxWidth, maxHeight);
			// The box starts as a square whose side is the larger limit, and its width is then
			// scaled by the aspect ratio. Example: with limits 400 by 392 and ratio 2, the start
			// is 800 by 400. The width check scales this to 400 by 200, which already fits the
			// height. With ratio 0.5 instead, the start is 200 by 400, and the height check scales
			// it to 196 by 392.
			float width = maxCrossSectionSide * aspectRatio;
			float height = maxCrossSectionSide;
			//If the width is large, reduce the ratios so it will fit
			if (width > maxWidth) {
				float ratio = maxWidth / width;
				width = maxWidth;
				height = ratio * height;
			}
			//If the height is large, reduce the ratios so it will fit
			if (height > maxHeight) {
				float ratio = maxHeight / height;
				width = ratio * width;
				height = maxHeight;
			}

			//chart has a minimum size
			width = width < MIN_WIDTH ? MIN_WIDTH : width;
			// Each side is floored at 3 and then truncated to an int. The floor is applied after
			// the fitting, so a tiny limit can give a size larger than the limit.
			height = height < MIN_HEIGHT ? MIN_HEIGHT : height;

			return new Size((int)width, (int)height);
		}

		/// <summary>
		/// This will be in charge of creating a new FlowMasterCrossSectionReportEditorModel and run the report generator in the report.
		/// </summary>
		private void OpenCrossSectionReport(FlowMasterElementEditorModel aModel, string reportTitle) {
			IProject project = ElementEditorModel.ApplicationModel.ProjectManager.CurrentProject;
			FlowMasterProjectOptions projectOptions = (FlowMasterProjectOptions)project.Options;

			//Create the editor model
			FlowMasterCrossSectionReportEditorModel crossSectionModel = ElementEditorModel.GetCrossSectionReportEditorModel(this.GetCrossSectionImage());
			// The image is rendered first and handed to the report editor model, so the report
			// shows a fixed 600 by 300 picture. The single generator is given the element id and
			// the title, and the collection is labelled with the same title.
			IReportGenerator rg = crossSectionModel.NewReportGenerator(aModel.ElementId);
			rg.Label = reportTitle;

			//Add the cross section report generator to the collection
			ReportGeneratorCollection rgc = new ReportGeneratorCollection();
			rgc.Add(rg);
			rgc.Label = reportTitle;
			

			//Run and Open the report
			using (XtraGenericReportModel model = new XtraGenericReportModel(project, rgc)) {
				using (Graphics g = this.CreateGraphics()) {
					// Text is measured with this form's Graphics, which exists only inside this
					// using block, so the report has to be run and shown before the block ends.
					model.MeasureStringDelegate = g.MeasureString;
					// The report is printed or opened only when RunReport returns true. m_printing
					// decides which: it is set only while Print is running.
					if (model.RunReport())
						if (m_printing) model.PrintReport(); else model.OpenReport();
				}
			}
		}

		private Steema.TeeChart.TChart CreateTChartControl() {

			// The settings below copy the designer settings of the on-screen tChart, so the
			// off-screen chart built for images looks the same.
			Steema.TeeChart.TChart tchart = new Steema.TeeChart.TChart();
			
			tchart.Aspect.View3D = false;
			tchart.Aspect.Zoom = 5;
			tchart.Aspect.ZoomText = false;
			
			tchart.Axes.Bottom.Automatic = false;
			tchart.Axes.Bottom.AutomaticMaximum = false;
			tchart.Axes.Bottom.AutomaticMinimum = false;
			tchart.Axes.Bottom.AxisPen.Visible =false;
			tchart.Axes.Bottom.Grid.Centered = true;
			tchart.Axes.Bottom.Grid.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			tchart.Axes.Bottom.Labels.ValueFormat = "0+00";
			tchart.Axes.Bottom.LogarithmicBase = 0;
			tchart.Axes.Bottom.Maximum = 24;
			tchart.Axes.Bottom.Minimum = 0;
			tchart.Axes.Bottom.PositionUnits = Steema.TeeChart.PositionUnits.Pixels;
			tchart.Axes.Bottom.Ticks.Length = 0;
			tchart.Axes.Bottom.Title.Caption = "Station";
			tchart.Axes.Bottom.Title.Lines = new string[] {
															  "Station"};
			
			tchart.Axes.Left.Automatic = false;
			tchart.Axes.Left.AutomaticMaximum = false;
			tchart.Axes.Left.AutomaticMinimum = false;
			tchart.Axes.Left.AxisPen.Visible = false;
			tchart.Axes.Left.Grid.Centered = true;
			tchart.Axes.Left.Labels.ValueFormat = "0.00";
			tchart.Axes.Left.LogarithmicBase = 0;
			tchart.Axes.Left.Maximum = 571;
			tchart.Axes.Left.Minimum = 25;
			tchart.Axes.Left.Ticks.Length = 0;
			tchart.Axes.Left.Title.Caption = "Elevation";
			tchart.Axes.Left.Title.Lines = new string[] {
															"Elevation"};
			tchart.Axes.Top.Visible = false;

			tchart.BackColor = System.Drawing.SystemColors.ControlLightLight;
			tchart.Cursor = System.Windows.Forms.Cursors.Default;

			tchart.Header.Lines = new string[0];

			tchart.Legend.Visible = false;			
			tchart.Location = new System.Drawing.Point(0, 0);
			tchart.Name = "tChart";
			tchart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
			tchart.Panel.Bevel.Width = 0;
			tchart.Panel.Brush.Color = System.Drawing.SystemColors.ControlLightLight;

			return tchart;
		}
		#endregion

		#region XP Interface methods
		private void InitializeIcons() {
			// Both toolbar buttons take their icons from the shared ToolbarMenuImages list by enum
			// index, which replaces the images set in the designer.
			this.Icon = (System.Drawing.Icon)GraphicResourceManager.Current["crosssectiondialog"];

			xpToolBarCrossSection.ImageList = ToolbarMenuImages.Images;

			barItemPrintPreview.ImageIndex = (int)ToolbarMenuImages.Icons.PrintPreview;
			barItemOptions.ImageIndex = (int)ToolbarMenuImages.Icons.OPTIONS;
		}

		protected override void InitializeText() {
			// The placeholder texts from the designer are replaced with the shared toolbar
			// captions and tooltips.
			barItemPrintPreview.Text = ToolbarMenuImages.ImageText(ToolbarMenuImages.Icons.PrintPreview);
			barItemOptions.Text = ToolbarMenuImages.ImageText(ToolbarMenuImages.Icons.OPTIONS);

			barItemPrintPreview.ToolTipText = ToolbarMenuImages.ImageTooltip(ToolbarMenuImages.Icons.PrintPreview);
			barItemOptions.ToolTipText = ToolbarMenuImages.ImageTooltip(ToolbarMenuImages.Icons.OPTIONS);		
		}
		#endregion

		#region typical event handlers
		private void HandleItemsChanged(object aobject, ItemsChangedEventArgs e) {

			// Only a reset whose first index is the element now shown in this window triggers a
			// refresh. The drawing reloads its values, and invalidating the panel raises Paint,
			// which calls Draw.
			if (e.ItemChangeType == ItemChangeType.ItemsReset && (int)e.ItemIndices[0] == ElementEditorModel.Position) {
				//Update the cross section (maybe the tailwater or initial step has changed)
				((CrossSectionBase)m_CrossSection).InitializeValues();
				panelDrawingPane.Invalidate();
			}

		}

		private void panelDrawingPane_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			// Every paint of the panel redraws the whole cross section.
			Draw();
		}

		private void CrossSectionForm_SizeChanged(object sender, System.EventArgs e) {
			this.Invalidate();
			// The drawing pane follows the form's full size, with the same margins that
			// GetCrossSectionImage restores.
			m_CrossSection.SetDrawingPane(20, 150, 20, 150, this.Width, this.Height);
		}

		private void barItemPrintPreview_Click(object sender, EventArgs e) {
			PrintPreview();
		}

		private void barItemOptions_Click(object sender, EventArgs e) {
			// The setup dialog is modal and gets this form, so its changes can reach this cross
			// section before the call returns.
			CrossSectionSetupForm setupForm = new CrossSectionSetupForm(this, ProjectExplorerTreeNodeModel, FormModel);
			setupForm.ShowDialog();
		}
		#endregion

		#region Properties
		private FlowMasterElementEditorModel ElementEditorModel { 
			get { 
				// The editor model belongs to the drawing object and is not stored by the form, so
				// it always matches m_CrossSection.
				return (FlowMasterElementEditorModel)((CrossSectionBase)m_CrossSection).ElementEditorModel; 
			} 
		}
		#endregion

		#region Windows Form Designer generated code 
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrossSectionForm));
            this.panelDrawingPane = new System.Windows.Forms.Panel();
            this.tChart = new Steema.TeeChart.TChart();
            this.xpToolBarCrossSection = new System.Windows.Forms.ToolStrip();
            this.barItemPrintPreview = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.barItemOptions = new System.Windows.Forms.ToolStripButton();
            this.panelDrawingPane.SuspendLayout();
            this.xpToolBarCrossSection.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelDrawingPane
            // 
            this.panelDrawingPane.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDrawingPane.BackColor = System.Drawing.Color.White;
            this.panelDrawingPane.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelDrawingPane.Controls.Add(this.tChart);
            this.panelDrawingPane.Location = new System.Drawing.Point(8, 34);
            this.panelDrawingPane.Name = "panelDrawingPane";
            this.panelDrawingPane.Size = new System.Drawing.Size(400, 392);
            this.panelDrawingPane.TabIndex = 1;
            this.panelDrawingPane.Paint += new System.Windows.Forms.PaintEventHandler(this.panelDrawingPane_Paint);
            // 
            // tChart
            // 
            this.tChart.Aspect.View3D = false;
            this.tChart.Aspect.ZOffset = 0;
            this.tChart.Aspect.Zoom = 5;
            this.tChart.Aspect.ZoomFloat = 5D;
            this.tChart.Aspect.ZoomText = false;
            this.tChart.Axes.Bottom.Automatic = false;
            this.tChart.Axes.Bottom.AutomaticMaximum = false;
            this.tChart.Axes.Bottom.AutomaticMinimum = false;
            this.tChart.Axes.Bottom.AxisPen.Visible = false;
            this.tChart.Axes.Bottom.Grid.Centered = true;
            this.tChart.Axes.Bottom.Grid.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.tChart.Axes.Bottom.Labels.ValueFormat = "0+00";
            this.tChart.Axes.Bottom.LogarithmicBase = 0;
            this.tChart.Axes.Bottom.Maximum = 24;
            this.tChart.Axes.Bottom.Minimum = 0;
            this.tChart.Axes.Bottom.PositionUnits = Steema.TeeChart.PositionUnits.Pixels;
            this.tChart.Axes.Bottom.Ticks.Length = 0;
            this.tChart.Axes.Bottom.Title.Caption = "Station";
            this.tChart.Axes.Bottom.Title.Lines = new string[] {
        "Station"};
            this.tChart.Axes.Left.Automatic = false;
            this.tChart.Axes.Left.AutomaticMaximum = false;
            this.tChart.Axes.Left.AutomaticMinimum = false;
            this.tChart.Axes.Left.AxisPen.Visible = false;
            this.tChart.Axes.Left.Grid.Centered = true;
            this.tChart.Axes.Left.Labels.ValueFormat = "0.00";
            this.tChart.Axes.Left.LogarithmicBase = 0;
            this.tChart.Axes.Left.Maximum = 571;
            this.tChart.Axes.Left.Minimum = 25;
            this.tChart.Axes.Left.Ticks.Length = 0;
            this.tChart.Axes.Left.Title.Caption = "Elevation";
            this.tChart.Axes.Left.Title.Lines = new string[] {
        "Elevation"};
            this.tChart.Axes.Top.Visible = false;
            this.tChart.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tChart.Cursor = System.Windows.Forms.Cursors.Default;
            this.tChart.Header.Lines = new string[0];
            this.tChart.Legend.Visible = false;
            this.tChart.Location = new System.Drawing.Point(0, 0);
            this.tChart.Name = "tChart";
            this.tChart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
            this.tChart.Panel.Bevel.Width = 0;
            this.tChart.Panel.BevelWidth = 0;
            this.tChart.Panel.Brush.Color = System.Drawing.SystemColors.ControlLightLight;
            this.helpProviderSyrofenForm.SetShowHelp(this.tChart, false);
            this.tChart.Size = new System.Drawing.Size(398, 390);
            this.tChart.TabIndex = 7;
            // 
            // xpToolBarCrossSection
            // 
            this.xpToolBarCrossSection.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.xpToolBarCrossSection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.barItemPrintPreview,
            this.toolStripSeparator1,
            this.barItemOptions});
            this.xpToolBarCrossSection.Location = new System.Drawing.Point(0, 0);
            this.xpToolBarCrossSection.Name = "xpToolBarCrossSection";
            this.xpToolBarCrossSection.Size = new System.Drawing.Size(416, 25);
            this.xpToolBarCrossSection.TabIndex = 2;
            this.xpToolBarCrossSection.Text = "toolStrip1";
            // 
            // barItemPrintPreview
            // 
            this.barItemPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("barItemPrintPreview.Image")));
            this.barItemPrintPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barItemPrintPreview.Name = "barItemPrintPreview";
            this.barItemPrintPreview.Size = new System.Drawing.Size(104, 22);
            this.barItemPrintPreview.Text = "[Print Preview]";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // barItemOptions
            // 
            this.barItemOptions.Image = ((System.Drawing.Image)(resources.GetObject("barItemOptions.Image")));
            this.barItemOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barItemOptions.Name = "barItemOptions";
            this.barItemOptions.Size = new System.Drawing.Size(77, 22);
            this.barItemOptions.Text = "[Options]";
            // 
            // CrossSectionForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(416, 438);
            this.Controls.Add(this.xpToolBarCrossSection);
            this.Controls.Add(this.panelDrawingPane);
            this.Name = "CrossSectionForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.ShowInTaskbar = false;
            this.Text = "Cross Section Form";
            this.SizeChanged += new System.EventHandler(this.CrossSectionForm_SizeChanged);
            this.panelDrawingPane.ResumeLayout(false);
            this.xpToolBarCrossSection.ResumeLayout(false);
            this.xpToolBarCrossSection.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
