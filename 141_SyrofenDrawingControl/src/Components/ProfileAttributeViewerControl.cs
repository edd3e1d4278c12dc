/*
 * Adapts the generic graph viewer to profile attribute elements. LoadUserControl rebuilds the
 * settings dropdown with a fixed item order and sets which items are visible. The Initialize
 * overrides set profile-specific texts, drop the add buttons and copy the element's series-label
 * and legend state into the menu checks. The factory overrides supply profile attribute picker
 * models and the options form. The series-labels toggle is shared by two menu items, stored on the
 * element, passed to the chart control and applied to every series' marks.
 */
using System;
using System.Windows.Forms;

using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

using Syrofen.Drawing;
using Syrofen.Domain;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Drawing.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Steema;
using Syrofen.Framework.Manager;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Dialogs;

namespace Syrofen.Drawing.Control.Components
{
	public class ProfileAttributeViewerControl : GraphViewerControl
	{
		private System.ComponentModel.Container components = null;

		public ProfileAttributeViewerControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}	
		
		public override void LoadUserControl( SyrofenContainerControlModel usercontrolmodel, GraphElement element, ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel, IScenarioEventChannel scenarioEventChannel, SupportElementEventChannel supportEventChannel, bool isStepWise, bool overrideUserSettings)
		{
			base.LoadUserControl (usercontrolmodel, element, scenarioAnimationOptionsControlModel, scenarioEventChannel, supportEventChannel, isStepWise, overrideUserSettings);
			
			// Clearing first makes the dropdown contain exactly this list in this order, whatever
			// the base class added.
			contextMenuSettings.MenuItems.Clear();
			contextMenuSettings.MenuItems.AddRange(new MenuItem[]{menuItemGraphSeriesOptions, menuItemSettingsChartOptions, menuItem3,menuItemSettingsTitle, menuItemSettingsSeriesLabels, menuItemSettingsLegend, menuItemSettingsSeperator, menuItemSettingsSaveDefault, menuItemSettingsApplyDefault, menuItemSettingsRestoreDefault});
			
			// The toolbar button's dropdown shares this menu object, so the same order and
			// visibility apply there.
			toolBarButtonGraphOptions.DropDownMenu = contextMenuSettings;
			
 
			menuItemSettingsSeriesLabels.Visible = true;
			menuItemChartControlSeriesLabels.Visible = true;
			// Observed data is hidden for profiles, while the series-label and series-option items
			// are turned on.
			menuItemObservedData.Visible = false;
			menuItemGraphSeriesOptions.Visible = true;
			menuItem3.Visible = true;
			
			

		}

		protected override void InitializeText()
		{
			base.InitializeText();

			toolBarButtonGraphSeries.ToolTipText = Syrofen.Support.Support.TextManager.Current["hdcc.ProfileAttributeViewerControl.tooltipprofileseriessettings"];
			// The data tab's series button shares the graph tab's tooltip.
			toolBarButtonDataGraphSeries.ToolTipText =  toolBarButtonGraphSeries.ToolTipText;
			tabPageGraph.Text = Syrofen.Support.Support.TextManager.Current["hdcc.ProfileAttributeViewerControl.tabpageprofile"];
			tabPageData.Text = Syrofen.Support.Support.TextManager.Current["tabpagedata"];
			menuItemChartControlGraphSeriesOptions.Text = Syrofen.Support.Support.TextManager.Current["hdcc.ProfileAttributeViewerControl.menuprofileseries"];
			menuItemGraphSeriesOptions.Text = Syrofen.Support.Support.TextManager.Current["hdcc.ProfileAttributeViewerControl.menuprofileseries"];
		}
		
		protected override void InitializeVisually()
		{
			base.InitializeVisually();
			this.toolBarChart.Buttons.Remove(this.toolBarButtonChartAdd);
			this.toolBarData.Buttons.Remove(this.toolBarButtonDataAdd);
		}



		/// <summary>
		/// Both label menu items take their check from the element's stored flag, so they start out
		/// equal; the click handler relies on that.
		/// </summary>
		protected override void InitializeSeriesLabels()
		{
			ProfileAttributeElement el  = this.GraphModel.GraphElement as ProfileAttributeElement;
			this.menuItemSettingsSeriesLabels.Checked = el.IsProfileSeriesLabelsVisible ;
			this.menuItemChartControlSeriesLabels.Checked = el.IsProfileSeriesLabelsVisible;
		}
		
		


		protected override GraphOptionsFieldsPickerTreeEditorModel NewGraphOptionsFieldsPickerTreeEditorModel()
		{
			ProfileAttributeViewerControlModelBase model = this.GraphViewerControlModel as ProfileAttributeViewerControlModelBase;
			// The number formatting used by the picker comes from the current project of the
			// application model.
			NumericPresentationManager presentmanager = model.AppModel.ProjectManager.CurrentProject.NumericPresentationManager;
			return new ProfileAttributeOptionsFieldsPickerTreeEditorModel(model,	presentmanager, model.DefaultNodeElementTypeId, ((DomainApplicationModel)model.AppModel).CommonGraphFieldsManager, ((DomainApplicationModel)model.AppModel).GraphDefaultsManager);
		}

		protected override GraphOptionsTreeEditorModelBase NewGraphOptionsElementsPickerTreeEditorModel()
		{				
			return new ProfileAttributeOptionsElementsPickerTreeEditorModel(GraphViewerControlModel, ((DomainApplicationModel)GraphViewerControlModel.AppModel).CommonGraphFieldsManager);
		}
		
		protected override GraphViewerOptionsForm NewGraphViewerOptionsForm(GraphOptionsFormModel aformmodel, GraphOptionsScenarioPickerTreeEditorModel scenarioTreeModel, GraphOptionsTreeEditorModelBase elementTreeModel, GraphOptionsFieldsPickerTreeEditorModel fieldTreeModel)
		{
			return new Syrofen.Drawing.Control.Forms.ProfileAttributeViewerOptionsForm( aformmodel , scenarioTreeModel, elementTreeModel,  fieldTreeModel);
		}

		

		/// <summary>
		/// Legend checks are synced only for bar charts with two or more series; in other cases
		/// they keep their previous state.
		/// </summary>
		protected override void InitializeLegend()
		{
			if (this.chartControl.Chart.Series.Count > 1 && this.GraphModel.GraphElement.ChartType == ChartType.Bar)
			{
				menuItemSettingsLegend.Checked = this.chartControl.Chart.Legend.Visible;
				menuItemChartControlLegend.Checked = this.chartControl.Chart.Legend.Visible;
			}
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileAttributeViewerControl));
			this.tabControl.SuspendLayout();
			this.tabPageGraph.SuspendLayout();
			this.tabPageData.SuspendLayout();
			this.SuspendLayout();
			// 
			// helpProvider
			// 
			this.helpProviderSyrofenForm.SetShowHelp(tabControl, ((bool)(resources.GetObject("tabControl.ShowHelp"))));
			this.helpProviderSyrofenForm.SetShowHelp(tabPageGraph, ((bool)(resources.GetObject("tabPageGraph.ShowHelp"))));
			this.helpProviderSyrofenForm.SetShowHelp(tabPageData, ((bool)(resources.GetObject("tabPageData.ShowHelp"))));
			this.helpProviderSyrofenForm.SetShowHelp(flexGridControl, ((bool)(resources.GetObject("flexGridControl.ShowHelp"))));
			this.helpProviderSyrofenForm.SetShowHelp(toolBarChart, ((bool)(resources.GetObject("toolBarChart.ShowHelp"))));
			this.helpProviderSyrofenForm.SetShowHelp(toolBarData, ((bool)(resources.GetObject("toolBarData.ShowHelp"))));
			this.helpProviderSyrofenForm.SetShowHelp(scenarioAnimationToolbarControl, ((bool)(resources.GetObject("scenarioAnimationToolbarControl.ShowHelp"))));
			// 
			// menuItemSettingsSeriesLabels
			// 
			this.menuItemSettingsSeriesLabels.Click += new System.EventHandler(this.menuItemSettingsSeriesLabels_Click);
			// 
			// menuItemChartControlSeriesLabels
			// 
			this.menuItemChartControlSeriesLabels.Click += new System.EventHandler(this.menuItemSettingsSeriesLabels_Click);
			// 
			// ProfileAttributeViewerControl
			// 
			this.Name = "ProfileAttributeViewerControl";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.tabControl.ResumeLayout(false);
			this.tabPageGraph.ResumeLayout(false);
			this.tabPageGraph.PerformLayout();
			this.tabPageData.ResumeLayout(false);
			this.tabPageData.PerformLayout();
			this.ResumeLayout(false);

		}		
		#endregion


		/// <summary>
		/// Each series' marks follow the settings item's check, so after a toggle every series
		/// shows or hides its labels together.
		/// </summary>
		private void UpdateSeriesLabels()
		{
			if ( chartControl.Chart.Series.Count > 0)
			{
				foreach(Series S in chartControl.Chart.Series)	S.Marks.Visible =  menuItemSettingsSeriesLabels.Checked;
			}

		}

		/// <summary>
		/// Both label menu items raise this handler. Each flips its own check, so they only stay
		/// equal because InitializeSeriesLabels set them from one value. The new state goes to the
		/// element first, then to the chart control, then to each series' marks.
		/// </summary>
		private void menuItemSettingsSeriesLabels_Click(object sender, EventArgs e)
		{
			this.menuItemSettingsSeriesLabels.Checked = !this.menuItemSettingsSeriesLabels.Checked ;
			this.menuItemChartControlSeriesLabels.Checked = !this.menuItemChartControlSeriesLabels.Checked ;
			ProfileAttributeElement el = this.GraphModel.GraphElement as ProfileAttributeElement;
			el.IsProfileSeriesLabelsVisible = menuItemSettingsSeriesLabels.Checked;
			((Syrofen.Framework.Windows.Forms.Steema.Components.ProfileAttributeChartControl)this.chartControl).IsProfileSeriesLabelsVisible = el.IsProfileSeriesLabelsVisible ;
			UpdateSeriesLabels();
		}

	}
}
