/*
 * Shows a cross-section plot in a chart, with a small toolbar for zoom and zoom extents and a
 * scenario animation toolbar docked below. Callers pass an ICrossSectionPlot to UpdateChart. It
 * hands the plot to a plot generator, built on first use from the chart and the control model's
 * NPM, then repaints the chart. The zoom button switches zooming, panning and the cursor together,
 * and the extents button undoes the zoom and turns all three off. Binding setup loads the
 * animation toolbar once, and a ComputeModel lock disables the zoom toolbar until the matching
 * unlock.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Resources;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.CrossSections;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;

namespace Syrofen.StormSewer.Components
{
	public partial class CrossSectionViewerControl : SyrofenUserControl
	{
		/// <summary>
		/// Created lazily by PlotGenerator and disposed in Dispose; it stays null until the first
		/// UpdateChart.
		/// </summary>
		TChartCrossSectionPlotGenerator _PlotGenerator;
		/// <summary>
		/// Stops the animation toolbar from being loaded again when InitializeBindings runs more
		/// than once.
		/// </summary>
		private bool animationControlLoaded;

		public CrossSectionViewerControl()
			: base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// UserControlModel must be a CrossSectionUserControlModel before the first call, because
		/// the generator is built from its NPM; otherwise SectionUserControlModel is null and
		/// reading NPM throws.
		/// </summary>
		public void UpdateChart(ICrossSectionPlot cxPlot)
		{
			PlotGenerator.ApplyPlotToChart(cxPlot);
			crossSectionChart.Refresh();
		}

		#region SyrofenUserControl Overrides

		protected override void InitializeVisually()
		{
			crossSectionChart.Chart.Legend.Visible = true;

			// The order of adding sets the indexes used below: 0 is the zoom icon and 1 is the
			// zoom extents icon.
			ImageList animationImageList = new ImageList();
			animationImageList.Images.Add((Icon)GraphicResourceManager.Current["graphzoomrealtime"]);
			animationImageList.Images.Add((Icon)GraphicResourceManager.Current["zoomextents"]);
			toolStripCrossSection.ImageList = animationImageList;
			cmdZoom.ImageIndex = 0;
			cmdZoomExtents.ImageIndex = 1;
		}
		protected override void InitializeText()
		{
			cmdZoom.ToolTipText = TextManager.Current["zoom"];
			cmdZoomExtents.ToolTipText = TextManager.Current["ViewZoomExtents"];
		}

		protected override void InitializeBindings()
		{
			base.InitializeBindings();
			if (!animationControlLoaded)
			{
				scenarioAnimationToolbarControl.LoadScenarioAnimationControl(SectionUserControlModel.ScenarioAnimationOptionsControlModel, SectionUserControlModel.ProjectEventChannel, SectionUserControlModel.CurrentProject);
				this.animationControlLoaded = true;
			}
		}

		#endregion

		#region Properties

		TChartCrossSectionPlotGenerator PlotGenerator
		{
			get
			{
				if (_PlotGenerator == null)
				{
					_PlotGenerator = new TChartCrossSectionPlotGenerator(this.crossSectionChart, SectionUserControlModel.NPM);
				}

				return _PlotGenerator;
			}
		}

		CrossSectionUserControlModel SectionUserControlModel
		{
			get
			{
				return UserControlModel as CrossSectionUserControlModel;
			}
		}

		#endregion

		#region UI Events

		private void cmdZoom_Click(object sender, EventArgs e)
		{
			// The checked state is flipped first so the branch applies the new mode: checked turns
			// on zoom, panning in both directions and the real-time zoom cursor, and unchecked
			// turns all three off.
			cmdZoom.Checked = !cmdZoom.Checked;
			if (cmdZoom.Checked)
			{
				crossSectionChart.Zoom.Allow = true;
				crossSectionChart.Chart.Panning.Allow = ScrollModes.Both;
				CursorFactory factory = new CursorFactory();
				this.crossSectionChart.Cursor = factory.ZoomRealtime;
			}
			else
			{
				crossSectionChart.Zoom.Allow = false;
				crossSectionChart.Chart.Panning.Allow = ScrollModes.None;
				this.crossSectionChart.Cursor = Cursors.Default;
			}
		}

		private void cmdZoomExtents_Click(object sender, EventArgs e)
		{
			// Restores the unzoomed axes, then sets the same off state as an unchecked zoom
			// button.
			crossSectionChart.Chart.Zoom.Undo();
			crossSectionChart.Zoom.Allow = false;
			crossSectionChart.Chart.Panning.Allow = ScrollModes.None;
			this.crossSectionChart.Cursor = Cursors.Default;
		}

		#endregion

		#region APPLICATION LOCK HANDLING


		/// <summary>
		/// Handle Application Lock
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void HandleApplicationLock(object sender, ApplicationLockEventArgs e)
		{
			// Only ComputeModel is handled here; every other lock type keeps the base behaviour.
			switch (e.ApplicationLockType)
			{
				case ApplicationLockType.ComputeModel:
					this.toolStripCrossSection.Enabled = false;
					break;
				default:
					base.HandleApplicationLock(sender, e);
					break;
			}
		}

		/// <summary>
		/// Handle Application Unlock
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e)
		{
			switch (e.ApplicationLockType)
			{
				case ApplicationLockType.ComputeModel:
					this.toolStripCrossSection.Enabled = true;
					break;
				default:
					base.HandleApplicationUnlock(sender, e);
					break;
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// Because the field is set to null after disposing, a later read of PlotGenerator
				// would build a new generator.
				if (_PlotGenerator != null)
				{
					_PlotGenerator.Dispose();
				}

				_PlotGenerator = null;
			}
			base.Dispose(disposing);
		}
	} // end of class
}
