using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;

namespace Syrofen.StormSewer.Components
{
	partial class CrossSectionViewerControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrossSectionViewerControl));
			this.crossSectionChart = new TChart();
			this.scenarioAnimationToolbarControl = new ScenarioAnimationToolbarControl();
			this.toolStripCrossSection = new ToolStripEx();
			this.cmdZoom = new System.Windows.Forms.ToolStripButton();
			this.cmdZoomExtents = new System.Windows.Forms.ToolStripButton();
			this.toolStripCrossSection.SuspendLayout();
			this.SuspendLayout();
			// 
			// crossSectionChart
			// 
			this.crossSectionChart.Aspect.View3D = false;
			this.crossSectionChart.Aspect.ZOffset = 0;
			this.crossSectionChart.Axes.Bottom.Labels.OnAxis = false;
			this.crossSectionChart.Axes.Bottom.Labels.Style = AxisLabelStyle.Value;
			this.crossSectionChart.BackColor = System.Drawing.SystemColors.Window;
			this.crossSectionChart.Cursor = System.Windows.Forms.Cursors.Default;
			this.crossSectionChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.crossSectionChart.Header.Lines = new string[] { "" };
			this.crossSectionChart.Location = new System.Drawing.Point(0, 25);
			this.crossSectionChart.Margin = new System.Windows.Forms.Padding(2);
			this.crossSectionChart.Name = "crossSectionChart";
			this.crossSectionChart.Panel.Bevel.Outer = BevelStyles.None;
			this.crossSectionChart.Panel.Brush.Color = System.Drawing.SystemColors.Window;
			this.crossSectionChart.Size = new System.Drawing.Size(370, 201);
			this.crossSectionChart.TabIndex = 6;
			this.crossSectionChart.Zoom.Allow = false;
			// 
			// scenarioAnimationToolbarControl
			// 
			this.scenarioAnimationToolbarControl.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.scenarioAnimationToolbarControl.SyrofenContainerControlModel = null;
			this.scenarioAnimationToolbarControl.Location = new System.Drawing.Point(0, 226);
			this.scenarioAnimationToolbarControl.Margin = new System.Windows.Forms.Padding(2);
			this.scenarioAnimationToolbarControl.Name = "scenarioAnimationToolbarControl";
			this.scenarioAnimationToolbarControl.Size = new System.Drawing.Size(370, 23);
			this.scenarioAnimationToolbarControl.TabIndex = 5;
			// 
			// toolStripCrossSection
			// 
			this.toolStripCrossSection.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripCrossSection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.cmdZoom,
				this.cmdZoomExtents});
			this.toolStripCrossSection.Location = new System.Drawing.Point(0, 0);
			this.toolStripCrossSection.Name = "toolStripCrossSection";
			this.toolStripCrossSection.Size = new System.Drawing.Size(370, 25);
			this.toolStripCrossSection.TabIndex = 7;
			this.toolStripCrossSection.Text = "toolStrip1";
			// 
			// cmdZoom
			// 
			this.cmdZoom.BackColor = System.Drawing.SystemColors.Control;
			this.cmdZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdZoom.Image = ((System.Drawing.Image)(resources.GetObject("cmdZoom.Image")));
			this.cmdZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdZoom.Name = "cmdZoom";
			this.cmdZoom.Size = new System.Drawing.Size(23, 22);
			this.cmdZoom.Text = "cmdZoom";
			this.cmdZoom.Click += new System.EventHandler(this.cmdZoom_Click);
			// 
			// cmdZoomExtents
			// 
			this.cmdZoomExtents.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdZoomExtents.Image = ((System.Drawing.Image)(resources.GetObject("cmdZoomExtents.Image")));
			this.cmdZoomExtents.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdZoomExtents.Name = "cmdZoomExtents";
			this.cmdZoomExtents.Size = new System.Drawing.Size(23, 22);
			this.cmdZoomExtents.Text = "cmdZoomExtents";
			this.cmdZoomExtents.Click += new System.EventHandler(this.cmdZoomExtents_Click);
			// 
			// CrossSectionViewerControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.crossSectionChart);
			this.Controls.Add(this.toolStripCrossSection);
			this.Controls.Add(this.scenarioAnimationToolbarControl);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "CrossSectionViewerControl";
			this.Size = new System.Drawing.Size(370, 249);
			this.toolStripCrossSection.ResumeLayout(false);
			this.toolStripCrossSection.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private TChart crossSectionChart;
		private ScenarioAnimationToolbarControl scenarioAnimationToolbarControl;
		private ToolStripEx toolStripCrossSection;
		private ToolStripButton cmdZoom;
		private ToolStripButton cmdZoomExtents;
	}
}
