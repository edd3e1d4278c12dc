/*
 * Lets the user edit a system head curve for a single element, extending the general curve editor
 * with vertical axis limit fields, a variable speed pump curves option and a search button.
 * InitializeComponent adds these controls to panels inherited from the base form.
 * InitializeBindings links each field control to a named field definition on the form model's
 * editor model. ValueSet events on those definitions show or hide the min and max head fields and
 * show a message when variable speed graphing is turned on. InitializeGraphImpl places each full
 * speed chart series directly after its flow series and gives it the same color.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.Forms.Components.Curves;

namespace Syrofen.Water.Forms.Forms.Components.Curves
{
	public class SystemHeadCurveSingleElementEditorForm : GeneralCurveSingleElementEditorForm 
	{
		/// <summary>
		/// Min and max head fields are visible only while the model's SpecifyVerticalAxisLimits is
		/// true; see SpecifyVerticalAxeLimitsChanged.
		/// </summary>
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaxSystemHead;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinSystemHead;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSpecifyVerticalAxisLimits;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlGraphVariableSpeedPumpCurves;
		protected Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl fieldDefinitionControlGroupCustomizeVerticalAxis;
		/// <summary>
		/// Added to the form's own Controls rather than to panelTop; a click passes straight to the
		/// model's OpenBeSearch.
		/// </summary>
		private Button buttonBeSearch;

		/// <summary>
		/// Disposed in Dispose only when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;
		//-----------------------------------------------------------------------------

		#region Class Constructors and Destructors
		private bool VSPMessageDisplayed { get; set; }

		/// <summary>
		/// Passes no form model to the base, so any override that reads FormModel through the typed
		/// property needs the other constructor.
		/// </summary>
		public SystemHeadCurveSingleElementEditorForm() 
		{
			InitializeComponent();
		}
		//-----------------------------------------------------------------------------

		public SystemHeadCurveSingleElementEditorForm(SyrofenFormModel formModel) : base(formModel)
		{
			// The base constructor runs first; InitializeComponent then uses panels and controls
			// the base class declares, so those must already exist when it runs.
			InitializeComponent();
		}
		//-----------------------------------------------------------------------------

		protected override void Dispose(bool disposing)
		{
			// Components are released only on an explicit dispose, not when called from a
			// finalizer.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		//-----------------------------------------------------------------------------
		#endregion

		#region Windows Specific

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemHeadCurveSingleElementEditorForm));
		    this.buttonBeSearch = new Button();
			this.fieldDefinitionControlMaxSystemHead = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlSpecifyVerticalAxisLimits = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlMinSystemHead = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlGroupCustomizeVerticalAxis = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
			this.fieldDefinitionControlGraphVariableSpeedPumpCurves = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabControlGeneralCurve.SuspendLayout();
			this.tabPageGCGraph.SuspendLayout();
			this.tabPageGCDataTable.SuspendLayout();
			this.panelOuter.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewControlTimes
			// 
			resources.ApplyResources(this.listViewControlTimes, "listViewControlTimes");
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlTimes, ((bool)(resources.GetObject("listViewControlTimes.ShowHelp"))));
			// 
			// fieldDefinitionControlNumberOfIntervals
			// 
			this.fieldDefinitionControlNumberOfIntervals.ControlWidthPercent = 40;
			this.fieldDefinitionControlNumberOfIntervals.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlNumberOfIntervals, "fieldDefinitionControlNumberOfIntervals");
			this.fieldDefinitionControlNumberOfIntervals.ManualSizing = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNumberOfIntervals, ((bool)(resources.GetObject("fieldDefinitionControlNumberOfIntervals.ShowHelp"))));
			this.fieldDefinitionControlNumberOfIntervals.UnitWidth = 35;
			// 
			// fieldDefinitionControlElementId
			// 
			this.fieldDefinitionControlElementId.ControlWidthPercent = 40;
			this.fieldDefinitionControlElementId.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlElementId, "fieldDefinitionControlElementId");
			this.fieldDefinitionControlElementId.ManualSizing = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlElementId, ((bool)(resources.GetObject("fieldDefinitionControlElementId.ShowHelp"))));
			this.fieldDefinitionControlElementId.UnitWidth = 35;
			// 
			// tabControlGeneralCurve
			// 
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlGeneralCurve, ((bool)(resources.GetObject("tabControlGeneralCurve.ShowHelp"))));
			resources.ApplyResources(this.tabControlGeneralCurve, "tabControlGeneralCurve");
			this.tabControlGeneralCurve.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
			// 
			// tabPageGCGraph
			// 
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGCGraph, ((bool)(resources.GetObject("tabPageGCGraph.ShowHelp"))));
			resources.ApplyResources(this.tabPageGCGraph, "tabPageGCGraph");
			// 
			// tabPageGCDataTable
			// 
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGCDataTable, ((bool)(resources.GetObject("tabPageGCDataTable.ShowHelp"))));
			resources.ApplyResources(this.tabPageGCDataTable, "tabPageGCDataTable");
			// 
			// fieldDefinitionControlFlow
			// 
			this.fieldDefinitionControlFlow.ControlWidthPercent = 40;
			this.fieldDefinitionControlFlow.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlFlow, "fieldDefinitionControlFlow");
			this.fieldDefinitionControlFlow.ManualSizing = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlFlow, ((bool)(resources.GetObject("fieldDefinitionControlFlow.ShowHelp"))));
			this.fieldDefinitionControlFlow.UnitWidth = 35;
			// 
			// lineChartControlGeneralCurve
			// 
			this.helpProviderSyrofenForm.SetShowHelp(this.lineChartControlGeneralCurve, ((bool)(resources.GetObject("lineChartControlGeneralCurve.ShowHelp"))));
			resources.ApplyResources(this.lineChartControlGeneralCurve, "lineChartControlGeneralCurve");
			// 
			// flexGridControlCurveData
			// 
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlCurveData, ((bool)(resources.GetObject("flexGridControlCurveData.ShowHelp"))));
			resources.ApplyResources(this.flexGridControlCurveData, "flexGridControlCurveData");
			// 
			// panelOuter
			// 
			this.helpProviderSyrofenForm.SetShowHelp(this.panelOuter, ((bool)(resources.GetObject("panelOuter.ShowHelp"))));
			resources.ApplyResources(this.panelOuter, "panelOuter");
			// 
			// splitterHorizontal
			// 
			resources.ApplyResources(this.splitterHorizontal, "splitterHorizontal");
			this.helpProviderSyrofenForm.SetShowHelp(this.splitterHorizontal, ((bool)(resources.GetObject("splitterHorizontal.ShowHelp"))));
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.fieldDefinitionControlGraphVariableSpeedPumpCurves);
			this.panelTop.Controls.Add(this.fieldDefinitionControlMaxSystemHead);
			this.panelTop.Controls.Add(this.fieldDefinitionControlMinSystemHead);
			this.panelTop.Controls.Add(this.fieldDefinitionControlSpecifyVerticalAxisLimits);
			this.panelTop.Controls.Add(this.fieldDefinitionControlGroupCustomizeVerticalAxis);
			this.panelTop.MinimumSize = new System.Drawing.Size(0, 190);
			this.helpProviderSyrofenForm.SetShowHelp(this.panelTop, ((bool)(resources.GetObject("panelTop.ShowHelp"))));
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Controls.SetChildIndex(this.fieldDefinitionControlGroupCustomizeVerticalAxis, 0);
			this.panelTop.Controls.SetChildIndex(this.fieldDefinitionControlSpecifyVerticalAxisLimits, 0);
			this.panelTop.Controls.SetChildIndex(this.fieldDefinitionControlMinSystemHead, 0);
			this.panelTop.Controls.SetChildIndex(this.fieldDefinitionControlMaxSystemHead, 0);
			this.panelTop.Controls.SetChildIndex(this.listViewControlTimes, 0);
			this.panelTop.Controls.SetChildIndex(this.fieldDefinitionControlFlow, 0);
			this.panelTop.Controls.SetChildIndex(this.fieldDefinitionControlNumberOfIntervals, 0);
			this.panelTop.Controls.SetChildIndex(this.fieldDefinitionControlElementId, 0);
			this.panelTop.Controls.SetChildIndex(this.fieldDefinitionControlGraphVariableSpeedPumpCurves, 0);
			// 
			// panelBottom
			//
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.helpProviderSyrofenForm.SetShowHelp(this.panelBottom, ((bool)(resources.GetObject("panelBottom.ShowHelp"))));
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
			// 
			// buttonReport
			// 
			resources.ApplyResources(this.buttonReport, "buttonReport");
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonReport, ((bool)(resources.GetObject("buttonReport.ShowHelp"))));
			//
            //buttonBeSearch
            //
            resources.ApplyResources(this.buttonBeSearch, "buttonBeSearch");
		    this.buttonBeSearch.Name = "buttonBeSearch";
		    this.buttonBeSearch.UseVisualStyleBackColor = true;
		    this.buttonBeSearch.Click += new EventHandler(buttonBeSearch_Click);
			// 
            // fieldDefinitionControlMaxSystemHead
			// 
			this.fieldDefinitionControlMaxSystemHead.ControlWidthPercent = 40;
			this.fieldDefinitionControlMaxSystemHead.FieldDefinition = null;
			this.fieldDefinitionControlMaxSystemHead.FieldDefinitionName = null;
			this.fieldDefinitionControlMaxSystemHead.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlMaxSystemHead.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlMaxSystemHead, "fieldDefinitionControlMaxSystemHead");
			this.fieldDefinitionControlMaxSystemHead.ManualSizing = true;
			this.fieldDefinitionControlMaxSystemHead.Name = "fieldDefinitionControlMaxSystemHead";
			this.fieldDefinitionControlMaxSystemHead.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaxSystemHead, ((bool)(resources.GetObject("fieldDefinitionControlMaxSystemHead.ShowHelp"))));
			this.fieldDefinitionControlMaxSystemHead.StandardCheckBox = false;
			this.fieldDefinitionControlMaxSystemHead.SupportsTooltips = false;
			this.fieldDefinitionControlMaxSystemHead.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlMaxSystemHead.UnitWidth = 35;
			this.fieldDefinitionControlMaxSystemHead.UseDropdownButton = false;
			this.fieldDefinitionControlMaxSystemHead.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlSpecifyVerticalAxisLimits
			// 
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.ControlWidthPercent = 40;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.Cursor = System.Windows.Forms.Cursors.Default;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.FieldDefinition = null;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.FieldDefinitionName = null;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlSpecifyVerticalAxisLimits, "fieldDefinitionControlSpecifyVerticalAxisLimits");
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.ManualSizing = true;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.Name = "fieldDefinitionControlSpecifyVerticalAxisLimits";
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSpecifyVerticalAxisLimits, ((bool)(resources.GetObject("fieldDefinitionControlSpecifyVerticalAxisLimits.ShowHelp"))));
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.SupportsTooltips = false;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.UnitsContextMenu = false;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.UnitWidth = 3;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.UseDropdownButton = false;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlMinSystemHead
			// 
			this.fieldDefinitionControlMinSystemHead.ControlWidthPercent = 40;
			this.fieldDefinitionControlMinSystemHead.FieldDefinition = null;
			this.fieldDefinitionControlMinSystemHead.FieldDefinitionName = null;
			this.fieldDefinitionControlMinSystemHead.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlMinSystemHead.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlMinSystemHead, "fieldDefinitionControlMinSystemHead");
			this.fieldDefinitionControlMinSystemHead.ManualSizing = true;
			this.fieldDefinitionControlMinSystemHead.Name = "fieldDefinitionControlMinSystemHead";
			this.fieldDefinitionControlMinSystemHead.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinSystemHead, ((bool)(resources.GetObject("fieldDefinitionControlMinSystemHead.ShowHelp"))));
			this.fieldDefinitionControlMinSystemHead.StandardCheckBox = false;
			this.fieldDefinitionControlMinSystemHead.SupportsTooltips = false;
			this.fieldDefinitionControlMinSystemHead.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlMinSystemHead.UnitWidth = 35;
			this.fieldDefinitionControlMinSystemHead.UseDropdownButton = false;
			this.fieldDefinitionControlMinSystemHead.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlGroupCustomizeVerticalAxis
			// 
			this.fieldDefinitionControlGroupCustomizeVerticalAxis.GroupLabel = "";
			resources.ApplyResources(this.fieldDefinitionControlGroupCustomizeVerticalAxis, "fieldDefinitionControlGroupCustomizeVerticalAxis");
			this.fieldDefinitionControlGroupCustomizeVerticalAxis.Name = "fieldDefinitionControlGroupCustomizeVerticalAxis";
            // 
            // fieldDefinitionControlGraphVariableSpeedPumpCurves
            // 
            resources.ApplyResources(this.fieldDefinitionControlGraphVariableSpeedPumpCurves, "fieldDefinitionControlGraphVariableSpeedPumpCurves");
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.ControlWidthPercent = 40;
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.Cursor = System.Windows.Forms.Cursors.Default;
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.FieldDefinition = null;
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.FieldDefinitionName = null;
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.LabelWidthPercent = 60;
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.ManualSizing = true;
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.Name = "fieldDefinitionControlGraphVariableSpeedPumpCurves";
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGraphVariableSpeedPumpCurves, ((bool)(resources.GetObject("fieldDefinitionControlGraphVariableSpeedPumpCurves.ShowHelp"))));
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.SupportsTooltips = false;
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.UnitsContextMenu = false;
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.UnitWidth = 3;
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.UseDropdownButton = false;
            this.fieldDefinitionControlGraphVariableSpeedPumpCurves.UseExtraEditButton2 = false;
            // 
            // SystemHeadCurveSingleElementEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonBeSearch);
            this.Name = "SystemHeadCurveSingleElementEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Controls.SetChildIndex(this.buttonClose, 0);
            this.Controls.SetChildIndex(this.panelOuter, 0);
            this.Controls.SetChildIndex(this.buttonHelp, 0);
            this.Controls.SetChildIndex(this.buttonReport, 0);
            this.Controls.SetChildIndex(this.buttonBeSearch, 0);
            this.tabControlGeneralCurve.ResumeLayout(false);
            this.tabPageGCGraph.ResumeLayout(false);
            this.tabPageGCDataTable.ResumeLayout(false);
            this.panelOuter.ResumeLayout(false);
            this.panelOuter.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);

		}
		//-----------------------------------------------------------------------------

		protected override void InitializeBindings()
		{
			// Each control is matched to its field definition by a string name; a misspelled name
			// breaks only that control's binding.
			fieldDefinitionControlElementId.FieldDefinition = SystemHeadCurveSingleElementEditorFormModel.SystemHeadCurveEditorModel.BindingFieldDefinitionNamed("ElementId");
			fieldDefinitionControlFlow.FieldDefinition = SystemHeadCurveSingleElementEditorFormModel.SystemHeadCurveEditorModel.BindingFieldDefinitionNamed("MaximumFlow");
			fieldDefinitionControlNumberOfIntervals.FieldDefinition = SystemHeadCurveSingleElementEditorFormModel.SystemHeadCurveEditorModel.BindingFieldDefinitionNamed("NumberOfIntervals");
            fieldDefinitionControlSpecifyVerticalAxisLimits.FieldDefinition = SystemHeadCurveSingleElementEditorFormModel.SystemHeadCurveEditorModel.BindingFieldDefinitionNamed("SpecifyVerticalAxisLimits");
            fieldDefinitionControlMinSystemHead.FieldDefinition = SystemHeadCurveSingleElementEditorFormModel.SystemHeadCurveEditorModel.BindingFieldDefinitionNamed("MinimumSystemHead");
            fieldDefinitionControlMaxSystemHead.FieldDefinition = SystemHeadCurveSingleElementEditorFormModel.SystemHeadCurveEditorModel.BindingFieldDefinitionNamed("MaximumSystemHead");
            fieldDefinitionControlGraphVariableSpeedPumpCurves.FieldDefinition = SystemHeadCurveSingleElementEditorFormModel.SystemHeadCurveEditorModel.BindingFieldDefinitionNamed("GraphVariableSpeedPumpCurves");
            // The variable speed option is shown only when the model reports a variable speed
            // pump; RefreshBoundControls re-evaluates this later.
            fieldDefinitionControlGraphVariableSpeedPumpCurves.Visible = SystemHeadCurveSingleElementEditorFormModel.IsVSP();
            // This handler is attached directly after the definition it listens to is assigned.
            fieldDefinitionControlGraphVariableSpeedPumpCurves
                .FieldDefinition.ValueSet += GraphVariableSpeedPumpCurves_ValueSet;
			

			// The list view must have its model before BindToListViewModel is called.
			listViewControlTimes.ListViewModel = SystemHeadCurveSingleElementEditorFormModel.TimeRangeListViewModel;
			listViewControlTimes.BindToListViewModel();
			listViewControlTimes.ListView.FullRowSelect = true;

			// With exactly one time range, that range is checked automatically, so the user does
			// not need to pick it.
			if (listViewControlTimes.ListViewModel.Count == 1)
			{
				listViewControlTimes.ListView.Items[0].Checked = true;
			}
			
			// The form's own bindings are assigned before the base binds its controls.
			base.InitializeBindings();
			InitializeHelpEx(buttonHelp, "9028");
		}
		//-----------------------------------------------------------------------------

		protected override void InitializeEvents()
		{
			base.InitializeEvents();
		    // This dereferences the FieldDefinition assigned in InitializeBindings, so bindings
		    // must be set up before events.
		    fieldDefinitionControlSpecifyVerticalAxisLimits
		        .FieldDefinition.ValueSet += fieldDefinitionControlSpecifyVerticalAxeLimits_Changed;
		}
		//-----------------------------------------------------------------------------

		protected override void DisposeEvents()
		{
			base.DisposeEvents();
		    // Removes the handler added in InitializeEvents.
		    fieldDefinitionControlSpecifyVerticalAxisLimits
		        .FieldDefinition.ValueSet -= fieldDefinitionControlSpecifyVerticalAxeLimits_Changed;
		}



		protected override void InitializeText()
		{
			// The title text is looked up by the form's Name and formatted with the current
			// element's label.
			this.Text = TextManager.Current[Name, SystemHeadCurveSingleElementEditorFormModel.CurrentElement.Label];								

			buttonBeSearch.Text = TextManager.Current["toolBarButtonBeHelp"];
			base.InitializeText();
		}
		//-----------------------------------------------------------------------------

		protected override void InitializeVisually()
		{
			// The form icon and the button image come from separate graphic resources; the button
			// image is a bitmap made from the icon.
			Icon = (Icon)GraphicResourceManager.Current["systemheadcurve"];

			Icon icon = (Icon)GraphicResourceManager.Current["bentley16"];
		    Image iconToImage = icon.ToBitmap();
			buttonBeSearch.Image = iconToImage;
			buttonBeSearch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// Sets the initial visibility of the min and max head fields from the model before the
			// base finishes its visual setup.
			this.SpecifyVerticalAxeLimitsChanged();

			base.InitializeVisually();
		}

        protected override void Compute()
        {
            // Moves focus to the close button, taking it off any field being edited before the
            // base computes.
            buttonClose.Select();

            // Records use of the system head curve analysis feature before the computation runs.
            this.FormModel.LicensedFeatureSet
                .FeatureTrackingMark(FeatureTrackingGUIDs.AnalysisSystemHeadCurves);

            base.Compute();
        }

	    protected override void InitializeGraphImpl()
        {
            // If the chart's graph model is not a system head curve graph model, the graph is left
            // unchanged.
            ISystemHeadCurveGraphModel lGraphModel = lineChartControlGeneralCurve.GraphModel as ISystemHeadCurveGraphModel;
            if (lGraphModel != null)
            {
                // Series are reordered only when there are mapped series, the variable speed
                // option is visible, and the curve has that option enabled.
                if (lGraphModel.GraphSeriesMap.Count > 0 && 
                    fieldDefinitionControlGraphVariableSpeedPumpCurves.Visible &&
                    this.SystemHeadCurveSingleElementEditorFormModel.SystemHeadCurve.GraphVariableSpeedPumpCurves)
                {
                    foreach (var pair in lGraphModel.GraphSeriesMap)
                    {
                        // Move the full speed trace next to its flow trace
                        if (pair.Value.Count == 2)
                        {
                            // Each map entry with exactly two models holds the flow trace first
                            // and the full speed trace second; entries of any other size are
                            // skipped.
                            IGraphSeriesModel floGraphSeriesModel = pair.Value[0];
                            IGraphSeriesModel fullGraphSeriesModel = pair.Value[1];

                            // Chart series are found by their titles, so a label that matches no
                            // series leaves that pair unchanged.
                            var floSeries = lineChartControlGeneralCurve.Chart.Series.WithTitle(floGraphSeriesModel.Label);
                            var fullSeries = lineChartControlGeneralCurve.Chart.Series.WithTitle(fullGraphSeriesModel.Label);

                            if (floSeries != null && fullSeries != null)
                            {
                                int floSeriesIndex = lineChartControlGeneralCurve.Chart.Series.IndexOf(floSeries);

                                // Example: if the flow series is at index 3, the full speed series
                                // is moved to index 4, next to it.
                                if (floSeriesIndex > -1)
                                {
                                    lineChartControlGeneralCurve.Chart.Series.MoveTo(fullSeries, floSeriesIndex + 1);
                                }

                                // Use colors that are the same
                                fullSeries.Color = floSeries.Color;
                            }
                        }
                    }
        
                }

		        // Independently of the reordering, a full speed pump curve at a known index is
		        // drawn in slate gray.
		        if (lGraphModel.FullSpeedPumpCurveIndex > -1)
		        {
		            var series = lineChartControlGeneralCurve.Chart.Series[lGraphModel.FullSpeedPumpCurveIndex] as Steema.TeeChart.Styles.Line;
                    series.Color = System.Drawing.Color.SlateGray;
		        }
            }
        }

        /// <summary>
        /// Only visible head fields are refreshed, so hidden limit fields keep their last displayed
        /// values until they are shown again.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            if (fieldDefinitionControlMinSystemHead.Visible)
            {
                fieldDefinitionControlMinSystemHead.RefreshControls();
            }

            if (fieldDefinitionControlMaxSystemHead.Visible)
            {
                fieldDefinitionControlMaxSystemHead.RefreshControls();
            }

            // Visibility is recomputed on each refresh because the model's variable speed state
            // can change while the form is open.
            fieldDefinitionControlGraphVariableSpeedPumpCurves.Visible =
                this.SystemHeadCurveSingleElementEditorFormModel.IsVSP();
            
            if (fieldDefinitionControlGraphVariableSpeedPumpCurves.Visible)
            {
                fieldDefinitionControlGraphVariableSpeedPumpCurves.RefreshControls();
            }
            
            base.RefreshBoundControls(aoSender, aea);
        }

		/// <summary>
		/// Text shown when the system head curve computation fails.
		/// </summary>
		protected override string GeneralCurveFailureMsg
		{
			get { return TextManager.Current["idaho.error.SystemHeadCurveFailed"]; }
		}
        //-----------------------------------------------------------------------------


        protected override string CurveWithUnbalancedOrNonSolvableCurvePoints
        {
            // Text for a curve whose points are unbalanced or cannot be solved.
            get
            {
                return TextManager.Current["idaho.error.SystemHeadCurveWithUnbalancedOrNonSolvableCurvePoints"];
            }
        }
        /// <summary>
        /// Text for unbalanced curve points combined with a pressure dependent demand threshold
        /// pressure.
        /// </summary>
        protected override string CurveWithUnbalancedCurvePointsAndPDDThresholdPressure
        {
            get { return TextManager.Current["idaho.error.SystemHeadCurveWithUnbalancedCurvePointsAndPDDThresholdPressure"]; }
        }

		#endregion
		//-----------------------------------------------------------------------------

		#region Private
		private SystemHeadCurveSingleElementEditorFormModel SystemHeadCurveSingleElementEditorFormModel 
		{
			// Casts the base form model; a model of any other type throws InvalidCastException
			// here.
			get { return (SystemHeadCurveSingleElementEditorFormModel) this.FormModel; }
		} 
		//-----------------------------------------------------------------------------

		private void SystemHeadCurveEditorModel_FormatChanged(object aobject, Framework.Support.FormatChangeEventArgs afea)
		{
			// A format change refreshes all bound controls, which updates the values they display.
			RefreshBoundControls(this, EventArgs.Empty);
		}
		//-----------------------------------------------------------------------------

		private void buttonBeSearch_Click(object sender, System.EventArgs e)
		{
		    SystemHeadCurveSingleElementEditorFormModel.OpenBeSearch();
		}
		//-----------------------------------------------------------------------------

        private void fieldDefinitionControlSpecifyVerticalAxeLimits_Changed(object sender, EventArgs e)
        {
            // Visibility is updated before the refresh because RefreshBoundControls refreshes only
            // the head fields that are visible.
            this.SpecifyVerticalAxeLimitsChanged();
            this.RefreshBoundControls(sender, e);
        }
        //-----------------------------------------------------------------------------

        private void SpecifyVerticalAxeLimitsChanged()
        {
            // Both head limit fields are always shown or hidden together.
            if (SystemHeadCurveSingleElementEditorFormModel.SystemHeadCurve.SpecifyVerticalAxisLimits)
            {
                this.fieldDefinitionControlMinSystemHead.Visible = true;
                this.fieldDefinitionControlMaxSystemHead.Visible = true;
            }
            else
            {
                this.fieldDefinitionControlMinSystemHead.Visible = false;
                this.fieldDefinitionControlMaxSystemHead.Visible = false;
            }
        }

	    /// <summary>
	    /// The flag makes every second ValueSet event return early. First event: the flag is false,
	    /// so the message is shown if the value is true, and the flag becomes true. Second event:
	    /// the flag is reset to false and nothing else happens.
	    /// </summary>
	    private void GraphVariableSpeedPumpCurves_ValueSet(object sender, EventArgs e)
	    {
            if (VSPMessageDisplayed)
	        {
	            VSPMessageDisplayed = false;
                return;
	        }

            if (!VSPMessageDisplayed)
	        {
	            // The definition's value is cast straight to bool, so a value of any other type
	            // throws here.
	            bool lGraphVariableSpeedCurves = (bool)fieldDefinitionControlGraphVariableSpeedPumpCurves.FieldDefinition.Value;
                if (lGraphVariableSpeedCurves)
                {
                    SystemHeadCurveSingleElementEditorFormModel.ShowVSPMessage(this);
                }
                
                VSPMessageDisplayed = true;	            
	        }
	    }

		#endregion
	}
}
