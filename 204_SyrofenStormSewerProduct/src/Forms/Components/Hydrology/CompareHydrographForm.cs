/*
 * Designer half of the hydrograph comparison form. It splits the window into a fixed-width left
 * panel holding the hydrograph list view, and a right panel holding the help button and a tab
 * control with a chart tab and a data grid tab. Sizes and positions come from the form's
 * resources. The list view's ItemsChanged event is wired to the handler that updates the table and
 * redraws the chart.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Forms.Components.Hydrology
{
	public partial class CompareHydrographForm : SyrofenForm
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.SplitContainer splitContainer;
		/// <summary>
		/// Starts with a null model and is bound to the list view model when bindings are
		/// initialized.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlHydrographs;
		private System.Windows.Forms.TabControl tabControlGraph;
		private System.Windows.Forms.TabPage tabPageGraph;
		private System.Windows.Forms.TabPage tabPageData;
		private Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl lineChartControlHydrograph;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControHydrograph;
		private System.Windows.Forms.Button buttonHelp;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) {
					components.Dispose();
				}
			}
			// The base form's disposal runs even when disposing is false.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompareHydrographForm));
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.listViewControlHydrographs = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
			this.tabControlGraph = new System.Windows.Forms.TabControl();
			this.tabPageGraph = new System.Windows.Forms.TabPage();
			this.lineChartControlHydrograph = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
			this.tabPageData = new System.Windows.Forms.TabPage();
			this.flexGridControHydrograph = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.tabControlGraph.SuspendLayout();
			this.tabPageGraph.SuspendLayout();
			this.tabPageData.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.listViewControlHydrographs);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.buttonHelp);
			this.splitContainer.Panel2.Controls.Add(this.tabControlGraph);
			// 
			// listViewControlHydrographs
			// 
			this.listViewControlHydrographs.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.listViewControlHydrographs, "listViewControlHydrographs");
			this.listViewControlHydrographs.ListViewLargeImageList = null;
			this.listViewControlHydrographs.ListViewModel = null;
			this.listViewControlHydrographs.ListViewSmallImageList = null;
			this.listViewControlHydrographs.Name = "listViewControlHydrographs";
			this.listViewControlHydrographs.OverrideDoubleClick = false;
			this.listViewControlHydrographs.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.listViewControlHydrographs_ItemsChanged);
			// 
			// tabControlGraph
			// 
			resources.ApplyResources(this.tabControlGraph, "tabControlGraph");
			this.tabControlGraph.Controls.Add(this.tabPageGraph);
			this.tabControlGraph.Controls.Add(this.tabPageData);
			this.tabControlGraph.Name = "tabControlGraph";
			this.tabControlGraph.SelectedIndex = 0;
			// 
			// tabPageGraph
			// 
			this.tabPageGraph.Controls.Add(this.lineChartControlHydrograph);
			resources.ApplyResources(this.tabPageGraph, "tabPageGraph");
			this.tabPageGraph.Name = "tabPageGraph";
			// 
			// lineChartControlHydrograph
			// 
			this.lineChartControlHydrograph.ClearSeriesOnInitialization = false;
			resources.ApplyResources(this.lineChartControlHydrograph, "lineChartControlHydrograph");
			this.lineChartControlHydrograph.FactorySettingsStream = null;
			this.lineChartControlHydrograph.GraphModel = null;
			this.lineChartControlHydrograph.IsComponentGraph = true;
			this.lineChartControlHydrograph.IsLegendVisible = true;
			this.lineChartControlHydrograph.IsStepWiseFormat = false;
			this.lineChartControlHydrograph.IsVerticalAxisAlwaysAboveZero = false;
			this.lineChartControlHydrograph.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
			this.lineChartControlHydrograph.MergeChart = false;
			this.lineChartControlHydrograph.Name = "lineChartControlHydrograph";
			this.lineChartControlHydrograph.OverrideUserSettings = false;
			this.lineChartControlHydrograph.SettingsStream = null;
			// 
			// tabPageData
			// 
			this.tabPageData.Controls.Add(this.flexGridControHydrograph);
			resources.ApplyResources(this.tabPageData, "tabPageData");
			this.tabPageData.Name = "tabPageData";
			// 
			// flexGridControHydrograph
			// 
			this.flexGridControHydrograph.AllowGlobalEdit = true;
			this.flexGridControHydrograph.AllowQueryBasedFiltering = false;
			this.flexGridControHydrograph.ApplicationModel = null;
			resources.ApplyResources(this.flexGridControHydrograph, "flexGridControHydrograph");
			this.flexGridControHydrograph.IsDockingWindow = false;
			this.flexGridControHydrograph.Name = "flexGridControHydrograph";
			this.flexGridControHydrograph.RefreshAfterGlobalEdit = false;
			this.flexGridControHydrograph.TableModel = null;
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// CompareHydrographForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer);
			this.MinimizeBox = false;
			this.Name = "CompareHydrographForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.tabControlGraph.ResumeLayout(false);
			this.tabPageGraph.ResumeLayout(false);
			this.tabPageData.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
