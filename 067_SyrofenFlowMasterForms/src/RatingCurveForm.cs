/*
 * Shows a worksheet's rating curves in a chart and turns that chart into a printable report.
 * DrawGraph replaces every series and keeps the title. NewReportModel later puts that title above
 * a bitmap of the chart as it shows then. Print and PrintPreview each build a fresh report model
 * from it, and Copy puts the same bitmap on the clipboard. The toolbar's print preview button is
 * wired in InitializeEvents and unwired in DisposeEvents.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Images;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// The graph of a worksheet's rating curve (or family of curves), as the rating curve setup
	/// calculated it; it can be printed, previewed and copied as a picture.
	/// </summary>
	public class RatingCurveForm : FlowMasterForm
	{
		private Steema.TeeChart.TChart tChartRatingCurve;
		private ToolStrip xpToolBarRatingCurve;
		private ToolStripButton barItemPrintPreview;
		private System.ComponentModel.Container components = null;

		private FlowMasterElementEditorModel m_worksheetElementEditorModel;
		private string m_title = string.Empty;

		/// <summary>
		/// Only this constructor sets the editor model, which the caption and every report need.
		/// </summary>
		public RatingCurveForm(SyrofenFormModel formModel, FlowMasterElementEditorModel worksheetElementEditorModel, ArrayList attributeValues, ITreeNodeModel nodeModel)
			: base(formModel, nodeModel)
		{
			InitializeComponent();
			m_worksheetElementEditorModel = worksheetElementEditorModel;
			m_ElementID = worksheetElementEditorModel.ElementId;
			Text = TextManager.Current["fmRatingCurve"] + " : " + ((IEditLabeled)worksheetElementEditorModel.CurrentElement).Label;
		}

		/// <summary>
		/// Leaves the editor model null, so an instance made here can show a graph but cannot build
		/// a report.
		/// </summary>
		public RatingCurveForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Draws the curves: each line a list of points (double[] { x, y }); the legend names the
		/// curves of a family.
		/// </summary>
		public void DrawGraph(ArrayList lines, ArrayList legendArray, string xLabel, string yLabel, string title, bool isVarying)
		{
			m_title = title;
			// Clearing first means each call draws only the lines passed to it. With isVarying
			// false, legendArray is never read, so it may be null; a line whose index is past the
			// end of the legend takes the title.
			tChartRatingCurve.Series.Clear();
			for (int i = 0; i < lines.Count; i++)
			{
				Steema.TeeChart.Styles.Line line = new Steema.TeeChart.Styles.Line(tChartRatingCurve.Chart);
				foreach (double[] point in (ArrayList)lines[i])
				{
					// Only the first two values of each point are used, as x and y.
					line.Add(point[0], point[1]);
				}
				line.Title = isVarying && i < legendArray.Count ? (string)legendArray[i] : title;
				tChartRatingCurve.Series.Add(line);
			}
			tChartRatingCurve.Header.Text = title;
			tChartRatingCurve.Legend.Visible = isVarying;
			tChartRatingCurve.Axes.Bottom.Title.Text = xLabel;
			tChartRatingCurve.Axes.Left.Title.Text = yLabel;
			tChartRatingCurve.Invalidate();
		}

		public void Copy()
		{
			// Without the copy flag, the clipboard holds the picture only while the program runs.
			Clipboard.SetDataObject(tChartRatingCurve.Bitmap);
		}

		public void Print()
		{
			using (XtraGenericReportModel reportModel = NewReportModel())
			{
				using (Graphics g = CreateGraphics())
				{
					// The report measures its text with this form's graphics; the using blocks
					// release those graphics, and the report model, once printing ends.
					reportModel.MeasureStringDelegate = new MeasureStringDelegate(g.MeasureString);
					if (reportModel.RunReport())
						reportModel.PrintReport();
				}
			}
		}

		public void PrintPreview()
		{
			using (XtraGenericReportModel reportModel = NewReportModel())
			{
				using (Graphics g = CreateGraphics())
				{
					reportModel.MeasureStringDelegate = new MeasureStringDelegate(g.MeasureString);
					if (reportModel.RunReport())
						reportModel.OpenReport();
				}
			}
		}

		/// <summary>
		/// A report of the graph as it shows now, under the worksheet's name.
		/// </summary>
		private XtraGenericReportModel NewReportModel()
		{
			// The label follows the text with no separator added; the image section uses m_title,
			// which stays empty until DrawGraph has run.
			string title = TextManager.Current["fmRatingCurveFor"] + ((IEditLabeled)m_worksheetElementEditorModel.CurrentElement).Label;
			XtraReportGenerator generator = new XtraReportGenerator(Name, title, 0, m_worksheetElementEditorModel.ElementId);
			generator.ReportSections.Add(new XtraReportImageSection("RatingCurve", m_title, generator, tChartRatingCurve.Bitmap, true));
			ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
			reportGeneratorCollection.Add(generator);
			reportGeneratorCollection.Label = title;
			return new XtraGenericReportModel(m_worksheetElementEditorModel.ApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection);
		}

		protected override void InitializeBindings()
		{
		}

		protected override void InitializeText()
		{
			barItemPrintPreview.Text = ToolbarMenuImages.ImageText(ToolbarMenuImages.Icons.PrintPreview);
			barItemPrintPreview.ToolTipText = ToolbarMenuImages.ImageTooltip(ToolbarMenuImages.Icons.PrintPreview);
		}

		protected override void InitializeEvents()
		{
			barItemPrintPreview.Click += new EventHandler(barItemPrintPreview_Click);
			base.InitializeEvents();
		}

		protected override void DisposeEvents()
		{
			// A new delegate for the same handler and target compares equal, so this removes the
			// one added in InitializeEvents.
			barItemPrintPreview.Click -= new EventHandler(barItemPrintPreview_Click);
			base.DisposeEvents();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void barItemPrintPreview_Click(object sender, EventArgs e)
		{
			PrintPreview();
		}

		/// <summary>
		/// The toolbar, added last, is docked first at the top, and the chart fills the space left
		/// below it.
		/// </summary>
		private void InitializeComponent()
		{
			this.tChartRatingCurve = new Steema.TeeChart.TChart();
			this.xpToolBarRatingCurve = new System.Windows.Forms.ToolStrip();
			this.barItemPrintPreview = new System.Windows.Forms.ToolStripButton();
			this.xpToolBarRatingCurve.SuspendLayout();
			this.SuspendLayout();
			// 
			// xpToolBarRatingCurve
			// 
			this.xpToolBarRatingCurve.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.xpToolBarRatingCurve.ImageList = ToolbarMenuImages.Images;
			this.xpToolBarRatingCurve.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.barItemPrintPreview });
			this.xpToolBarRatingCurve.Location = new System.Drawing.Point(0, 0);
			this.xpToolBarRatingCurve.Name = "xpToolBarRatingCurve";
			this.xpToolBarRatingCurve.Size = new System.Drawing.Size(592, 25);
			this.xpToolBarRatingCurve.TabIndex = 0;
			// 
			// barItemPrintPreview
			// 
			this.barItemPrintPreview.Name = "barItemPrintPreview";
			this.barItemPrintPreview.Size = new System.Drawing.Size(80, 22);
			// 
			// tChartRatingCurve
			// 
			this.tChartRatingCurve.Aspect.View3D = false;
			this.tChartRatingCurve.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tChartRatingCurve.Location = new System.Drawing.Point(0, 25);
			this.tChartRatingCurve.Name = "tChartRatingCurve";
			this.tChartRatingCurve.Size = new System.Drawing.Size(592, 391);
			this.tChartRatingCurve.TabIndex = 1;
			// 
			// RatingCurveForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 416);
			this.Controls.Add(this.tChartRatingCurve);
			this.Controls.Add(this.xpToolBarRatingCurve);
			this.Name = "RatingCurveForm";
			this.Text = "RatingCurveForm";
			this.xpToolBarRatingCurve.ResumeLayout(false);
			this.xpToolBarRatingCurve.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
